/*
 * Transliterates Bulgarian Cyrillic text to Latin letters, character by character, using a two-row
 * lookup table.
 */
using System.Data.SqlClient;

namespace Solnerel
{
   public class CyrToLat
   {
      /// <summary>
      /// Row 0 holds 60 Cyrillic letters and row 1 their Latin forms at the same column, some of
      /// several letters.
      /// </summary>
      private static string[,] bg_lat = new string[,]
                   {
                   {"А", "Б", "В", "Г", "Д", "Е", "Ж", "З", "И","Й", "К", "Л", "М", "Н", "О", "П", "Р", "С","Т", "У", "Ф", "Х", "Ц", "Ч", "Ш", "Щ","Ъ", "Ь", "Ю", "Я", "а", "б", "в", "г", "д", "е","ж", "з", "и", "й", "к", "л", "м", "н", "о","п", "р", "с", "т", "у", "ф", "х", "ц", "ч", "ш","щ", "ъ", "ь", "ю", "я" },
                   {"A", "B", "V", "G", "D", "E", "ZH", "Z", "I", "Y","K", "L", "M", "N", "O", "P", "R", "S", "T", "U","F", "H", "TS", "CH", "SH", "SHT", "A", "Y", "YU","YA", "a", "b", "v", "g", "d", "e", "zh", "z", "i", "y","k", "l", "m", "n", "o", "p", "r", "s", "t", "u","f", "h", "ts", "ch", "sh", "sht", "a", "y", "yu","ya"}                   
                   };
      public CyrToLat() { }

      public static string Translate_CyrToLat(string text)
      {
         string result = string.Empty;
         // Each character is matched against every column; "Щит" becomes "SHTit", and characters
         // not in the table, such as digits or spaces, are copied unchanged.
         for (int i_st = 0; i_st < text.Length; i_st++)
         {
            bool replace = false;
            string character_text = text.Substring(i_st, 1);
            // Length counts both rows (120), so halving gives the 60 columns.
            for (int i = 0; i < bg_lat.Length / 2; i++)
            {
               if (bg_lat[0, i] == character_text)
               {
                  result += bg_lat[1, i];
                  replace = true;
               }
            }
            if (!replace) result += text[i_st];
         }
         return result;
      }
   }
}
