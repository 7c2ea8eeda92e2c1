/*
 * Numeric ids of fixed text entries, plus "id", the request parameter name that
 * Sentence.Request_ID_Sentence returns.
 */
using System;

namespace Solnerel
{
    public class RTFTable
    {
        public const int DescAdvertApprovement = 5;
        public const int UsloviaReg = 4;
        public const int IntroBannersTop = 1;
        public const int IntroBannersBottom = 3;
        public const int SiteDesc = 2;

        public const String ID_Request = "id";

    }
}
