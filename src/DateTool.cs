/*
 * Converts a string of the form year-month-day into day.month.year, appending any time part after
 * the first space unchanged, so "YYYY-MM-DD hh:mm:ss" becomes "DD.MM.YYYY hh:mm:ss".
 */
using UnityEngine;

/*---------------------------------------------------
 * Input Format: Y-m-d h:m:s  ===> Output Format: d.m.Y 
-----------------------------------------------------*/
public static class DateTool
{
    public static string DateConvertEnglishToGerman(string datetime)
    {
        string[] datetimeArray = datetime.Split(char.Parse(" "));
        if (datetimeArray.Length > 0)
        {
            string[] dateEnglishArray = datetimeArray[0].Split(char.Parse("-"));
            // A date part with fewer than three dash-separated pieces yields the empty string.
            if (dateEnglishArray.Length > 2)
            {
                // Only the piece after the first space is kept as the time; anything after a
                // second space is dropped.
                if (datetimeArray.Length > 1)
                {
                    return dateEnglishArray[2] + "." + dateEnglishArray[1] + "." + dateEnglishArray[0] + " " + datetimeArray[1];
                }   
                else
                {
                    return dateEnglishArray[2] + "." + dateEnglishArray[1] + "." + dateEnglishArray[0];
                }                
            }
        }
        return "";
    }
}
