/*
 * Static Bulgarian/English phrase table for the site's UI text, looked up by numeric word id and
 * language code. The static constructor fills a two-row array once, before the first call to
 * Translate. Translate picks the row from the language code and the column from the id. Each id
 * names one phrase slot, and both rows are filled side by side so a given id means the same phrase
 * in either language.
 */
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Solnerel
{
    /// <summary>
    /// The instance constructor does nothing; all data lives in the static field, so callers use
    /// Dict.Translate directly without creating an instance.
    /// </summary>
    public class Dict
    {        
        /// <summary>
        /// Row 0 holds Bulgarian and row 1 holds English; the column is the word id. It is assigned
        /// only once, at the end of the static constructor.
        /// </summary>
        private static string[,] m_dict;

        /// <summary>
        /// Returns the phrase for an id in the given language. An id outside 0..78 throws
        /// IndexOutOfRangeException because the array is indexed directly.
        /// </summary>
        public static string Translate(short id, string lang)
        {
            // These row constants repeat the ones in the static constructor and must keep the same
            // values, or lookups would read the wrong language.
            const short BG = 0;
            const short EN = 1;
            
            string v = string.Empty;
            // An empty code falls back to Bulgarian, so "" and "BG" both read row 0. A null code
            // or any other unknown code matches no branch and returns string.Empty.
            if (lang == "" || lang == "BG")
            {
                v = m_dict[BG, id];

            }
            else if (lang == "EN")
            {
                v = m_dict[EN, id];
            }

            return v;
        }

        public Dict()
        {
            
        }
             
        /// <summary>
        /// Runs once per application domain, before Translate first touches m_dict, so Translate
        /// never sees the field unset.
        /// </summary>
        static Dict()
        {
            const short BG = 0;
            const short EN = 1;
            // Highest usable word id. The array gets MaxValue + 1 columns, so 78 gives ids 0
            // through 78. A new phrase at id 79 needs this raised first, or its assignment throws.
            const short MaxValue = 78;
            
            string[,] dict = new string[2, MaxValue + 1]; // 2 езика ; макс брой думи (от 0 до MaxValue)
            
            // Each line sets the BG and EN text for the same id. A slot that is never assigned
            // stays null and is returned as null by Translate.
            dict[BG, 0]  = "продажби";       dict[EN, 0]  = "sales";    // Каталог => Продажби
            dict[BG, 1]  = "наеми";          dict[EN, 1]  = "rents";    // Каталог => Наеми
            dict[BG, 2]  = "търсене";        dict[EN, 2]  = "search";   // Настоящи търсения
            dict[BG, 3]  = "Вид на имота:";  dict[EN, 3]  = "Property type:";
            dict[BG, 4]  = "Град";           dict[EN, 4]  = "City";
            dict[BG, 5]  = "Район";          dict[EN, 5]  = "Region";
            dict[BG, 6]  = "Големина";       dict[EN, 6]  = "Size";
            dict[BG, 7]  = "от";             dict[EN, 7]  = "from";
            dict[BG, 8]  = "до";             dict[EN, 8]  = "to";
            dict[BG, 9]  = "над";            dict[EN, 9]  = "over";
            dict[BG, 10] = "Всички";         dict[EN, 10] = "All";
            dict[BG, 11] = "страница:";      dict[EN, 11] = "page:";
            dict[BG, 12] = "(оферти:";       dict[EN, 12] = "(offers:";
            dict[BG, 13] = "първа страница";dict[EN, 13] = "first page";
            dict[BG, 14] = "предходна страница"; dict[EN, 14] = "previos page";
            dict[BG, 15] = "следваща страница"; dict[EN, 15] = "next page";
            dict[BG, 16] = "последна страница";  dict[EN, 16] = "last page";
            dict[BG, 17] = "Код на обявата:";
            dict[EN, 17] = "Id:";
            dict[BG, 18] = "Местоположение:";
            dict[EN, 18] = "Location:";
            dict[BG, 19] = "[ подробно ]"; dict[EN, 19] = "[ details ]";
            dict[BG, 20] = "Квадратура:";
            dict[EN, 20] = "Size:";

            dict[BG, 21] = "Етаж:";
            dict[EN, 21] = "Floor:";
            dict[BG, 22] = "Цена:";  dict[EN, 22] = "Price:"; // Цена
            dict[BG, 23] = "ИМОТИ";  dict[EN, 23] = "PROPERTY";
            dict[BG, 24] = "";       dict[EN, 24] = "";
            dict[BG, 25] = "Екстри:";
            dict[EN, 25] = "Extras:";
            dict[BG, 26] = "Предназначение:";
            dict[EN, 26] = "Function:";
            dict[BG, 27] = "Телефон:";
            dict[EN, 27] = "Feedback Phone:";
            dict[BG, 28] = "E-mail:";
            dict[EN, 28] = "Feedback e-mail:";
            dict[BG, 29] = "Вид строителство:"; dict[EN, 29] = "Construction:";
            dict[BG, 30] = "Описание:";    dict[EN, 30] = "Description:";
            dict[BG, 31] = "Адрес: София 1000, ул. \"Примерна\" №10";
            dict[EN, 31] = "Address: Sofia 1000, 10 Sample str.";
            dict[BG, 32] = "Телефони: 020000001; 020000002;  0800 000 003";
            dict[EN, 32] = "Phones: 020000001; 020000002; 0800 000 003";
            dict[BG, 33] = "Факс: ";dict[EN, 33] = "Fax: ";
            dict[BG, 34] = "E-mail: office@realty.example";
            dict[EN, 34] = "E-mail: office@realty.example";
            dict[BG, 35] = "Примерни Имоти ООД";
            dict[EN, 35] = "Sample Estates Ltd.";
            dict[BG, 36] = "Район"; dict[EN, 36] = "Area";
            dict[BG, 37] = "Търси"; dict[EN, 37] = "Search";
            dict[BG, 38] = "Отпечатай:";
            dict[EN, 38] = "Print:";
            dict[BG, 39] = "В момента Вие търсите: ";
            dict[EN, 39] = "Now you are looking for: ";
            dict[BG, 40] = "Снимки/Документи:";
            dict[EN, 40] = "Images/Documents:";
            dict[BG, 41] = "Вашето име:";
            dict[EN, 41] = "Your name:";
            dict[BG, 42] = "Изпрати"; dict[EN, 42] = "Send";
            dict[BG, 43] = "Офертата беше изпратена успешно!";
            dict[EN, 43] = "The offer has been sent successfully!";
            dict[BG, 44] = "Грешка при изпращане!";
            dict[EN, 44] = "Sending fails!";
            dict[BG, 45] = "продавам"; dict[EN, 45] = "for sell";   // => Вие търсите
            dict[BG, 46] = "давам под наем"; dict[EN, 46] = "for rent";
            dict[BG, 47] = "купувам"; dict[EN, 47] = "looking to buy"; // => Вие търсите
            dict[BG, 48] = "търся да наема"; dict[EN, 48] = "looking to rent";
            dict[BG, 49] = "Изчисти"; dict[EN, 49] = "Clear";
            dict[BG, 50] = "Цена(EUR):";
            dict[EN, 50] = "Price(EUR):";
            dict[BG, 51] = "Еnglish"; dict[EN, 51] = "Български";
            dict[BG, 52] = "За нас"; dict[EN, 52] = "About us";
            dict[BG, 53] = "Услуги"; dict[EN, 53] = "Services";
            dict[BG, 54] = "Продажби";
            dict[EN, 54] = "Sales";
            dict[BG, 55] = "Наеми"; dict[EN, 55] = "Rentals";
            dict[BG, 56] = "Контакти"; dict[EN, 56] = "Contacts";
            dict[BG, 57] = "Връзки"; dict[EN, 57] = "Links";
            dict[BG, 58] = "Пусни обява";
            dict[EN, 58] = "Publish offer";
            dict[BG, 59] = "Къщи - продажби"; dict[EN, 59] = "House - sales";
            dict[BG, 60] = "Къщи - наеми"; dict[EN, 60] = "House - rents";
            dict[BG, 61] = "Ипотечни кредити"; dict[EN, 61] = "Mortgage credits";
            // Ids 62 and 63 hold link targets, not display words, and differ per language, so the
            // link follows the chosen language.
            dict[BG, 62] = "http://www.bulbank.bg/index.jsp?id=2.3.2";dict[EN, 62] = "http://www.bulbank.bg/index.jsp?id=2.3.2&lng=en";
            dict[BG, 63] = "http://imoti.investor.bg/";dict[EN, 63] = "http://bulgaria-property.imoti.net/news/searchnews.php?emis_id=3";
            dict[BG, 64] = "Новини";dict[EN, 64] = "New";
            dict[BG, 65] = "Статистика за:"; dict[EN, 65] = "Statistics about";
            dict[BG, 66] = "Валута:"; dict[EN, 66] = "Currency:";
            dict[BG, 67] = "Земя:";
            dict[EN, 67] = "Plot:";
            dict[BG, 68] = "Наем:";
            dict[EN, 68] = "Rent:";
            dict[BG, 69] = "Квадратура:";
            dict[EN, 69] = "Built up area:";
            // Id 70 contains <br> tags, so it lays out as intended only where the caller writes it
            // out as raw HTML.
            dict[BG, 70] = "гр.София, ул. \"Примерна\" №10<br>тел.:020000001; 020000002; 0800 000 003<br>Факс: ";
            dict[EN, 70] = "Sofia 1000, 10 Sample str.<br>Phones: 020000001; 020000002; 0800 000 003<br>Fax: ";
            dict[BG, 71] = "Затвори преглед за печат"; dict[EN, 71] = "Close print preview";
            dict[BG, 72] = "Преглед за печат";  dict[EN, 72] = "Print preview";
            dict[BG, 73] = "Имоти без комисиона";
            dict[EN, 73] = "No Commission";
            dict[BG, 74] = "БГ топ имоти"; dict[EN, 74] = "BG Top Site";
            dict[BG, 75] = "Нашите специални предложения"; dict[EN, 75] = "Our special offers";
            dict[BG, 76] = "Начало";
            dict[EN, 76] = "Home";
            dict[BG, 77] = "ПРИМЕРНИ ИМОТИ - наеми, продажби, управление"; dict[EN, 77] = "";
            dict[BG, 78] = "Обзаведен"; dict[EN, 78] = "Furnish";
            
            

            // The local array is filled completely before it is published here, so the field only
            // ever points to a finished table.
            m_dict = dict;            
        }
    }
}
