namespace Solnerel
{
    public partial class AccountCompany
    {
        protected global::Solnerel.user_controls.ucAccountCompany accountCompany;
    }
}
