using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UIElements;

/// <summary>
/// Helpers for random strings and for formatting dates, times, decimals and digit order to match
/// the language stored under the "lang" key in PlayerPrefs.
/// </summary>
public static class VelreniaHelpers
{
    // Erstellung einer zufälligen KombinationAnzahl
    public static string CreateRandomString(int maxCount)
    {
        // Characters come from lowercase a to z and 0 to 9, drawn with UnityEngine.Random, so a
        // call with 5 gives five characters such as "k3a9z". Zero or a negative count gives "".
        string tmpSetOfChars = "abcdefghijklmnopqrstuvwxyz0123456789";
        string generatedRandomKombination = "";

        for (int i = 0; i < maxCount; i++)
            generatedRandomKombination += tmpSetOfChars[Random.Range(0, tmpSetOfChars.Length)];

        return generatedRandomKombination;
    }

    // Zeitangabe richtig übersetzen
    public static string CovertDateTimeLanguage(string inputDate)
    {
        // Input must be exactly "dd.MM.yyyy HH:mm" in invariant form, such as "05.03.2024 14:30".
        // Any other shape logs an error and returns null.
        if (System.DateTime.TryParseExact(inputDate, "dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out System.DateTime dateTime))
        {
            // With no language stored yet, the method returns null even for a valid date. Callers
            // must handle null.
            if (PlayerPrefs.GetString("lang") != "")
            {
                if (PlayerPrefs.GetString("lang") == "de" || PlayerPrefs.GetString("lang") == "ru") // Deutsch oder Russisch
                {
                    return dateTime.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
                }
                else if (PlayerPrefs.GetString("lang") == "it" || PlayerPrefs.GetString("lang") == "fr" || PlayerPrefs.GetString("lang") == "es" || PlayerPrefs.GetString("lang") == "pt" || PlayerPrefs.GetString("lang") == "pl" || PlayerPrefs.GetString("lang") == "tr" || PlayerPrefs.GetString("lang") == "ar" || PlayerPrefs.GetString("lang") == "hi" || PlayerPrefs.GetString("lang") == "sw") // Italienisch oder Französisch oder Spanisch oder Portugiesisch oder Polnisch oder Türkisch oder Arabisch oder Hindi oder Suaheli 
                {
                    // "05.03.2024 14:30" becomes "05/03/2024 14:30" here.
                    return dateTime.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
                }
                else
                {
                    // Every language not listed above, including an unknown code, lands here. The
                    // example becomes "03/05/2024 02:30 PM" with a 12-hour clock.
                    return dateTime.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.InvariantCulture); // Americano // English // Chinesisch  // Japanisch
                }
            }

            return null;
        }
        else
        {
            Debug.LogError("Ungültiges Datumsformat!");
            return null;
        }
    }

    // Datumsangabe richtig übersetzen
    public static string CovertDateLanguage(string inputDate)
    {
        // Same language groups as the date-and-time method, but date only. "05.03.2024" becomes
        // "05.03.2024", "05/03/2024" or "03/05/2024".
        if (System.DateTime.TryParseExact(inputDate, "dd.MM.yyyy", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out System.DateTime dateTime))
        {
            if (PlayerPrefs.GetString("lang") != "")
            {
                if (PlayerPrefs.GetString("lang") == "de" || PlayerPrefs.GetString("lang") == "ru") // Deutsch oder Russisch
                {
                    return dateTime.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
                }
                else if (PlayerPrefs.GetString("lang") == "it" || PlayerPrefs.GetString("lang") == "fr" || PlayerPrefs.GetString("lang") == "es" || PlayerPrefs.GetString("lang") == "pt" || PlayerPrefs.GetString("lang") == "pl" || PlayerPrefs.GetString("lang") == "tr" || PlayerPrefs.GetString("lang") == "ar" || PlayerPrefs.GetString("lang") == "hi" || PlayerPrefs.GetString("lang") == "sw") // Italienisch oder Französisch oder Spanisch oder Portugiesisch oder Polnisch oder Türkisch oder Arabisch oder Hindi oder Suaheli 
                {
                    return dateTime.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                }
                else
                {
                    return dateTime.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture); // Americano // English // Chinesisch  // Japanisch
                }
            }

            return null;
        }
        else
        {
            Debug.LogError("Ungültiges Datumsformat!");
            return null;
        }
    }

    // Uhrzeitangabe richtig übersetzen
    public static string CovertTimeLanguage(string inputDate)
    {
        if (System.DateTime.TryParseExact(inputDate, "HH:mm", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out System.DateTime dateTime))
        {
            // Only "en" switches to the 12-hour clock, so "14:30" becomes "02:30 PM". Every other
            // stored code keeps "14:30".
            if (PlayerPrefs.GetString("lang") != "")
            {
                if (PlayerPrefs.GetString("lang") == "en")
                {
                    return dateTime.ToString("hh:mm tt", CultureInfo.InvariantCulture); // Englisch  
                }
                else
                {
                    return dateTime.ToString("HH:mm", CultureInfo.InvariantCulture); // Andere Sprachen
                }
            }

            return null;
        }
        else
        {
            Debug.LogError("Ungültiges Datumsformat!");
            return null;
        }
    }

    // Fliesskommazahle richtig übersetzen
    public static string CovertFliesskommaZahl(string nummerString)
    {
        // Only a plain text swap. "3.5" becomes "3,5" for these codes. An input that already has
        // commas or thousands dots is not reformatted.
        if (PlayerPrefs.GetString("lang") == "de" || PlayerPrefs.GetString("lang") == "it" || PlayerPrefs.GetString("lang") == "fr" || PlayerPrefs.GetString("lang") == "es" || PlayerPrefs.GetString("lang") == "pt" || PlayerPrefs.GetString("lang") == "pl" || PlayerPrefs.GetString("lang") == "tr" || PlayerPrefs.GetString("lang") == "ru")
        {
            // Falls das Ergebnis ein Komma haben muss, ersetze das Punkt-Trennzeichen durch ein Komma
            return nummerString.Replace(".", ",");
        }
        else
        {
            return nummerString;
        }
    }

    // Arabische Zeichen richtig darstellen
    public static string NummerRichtigAnzeigen(this string input)
    {
        // Each whole number match, with an optional decimal part, is reversed on its own, so "Wert
        // 12.5" becomes "Wert 5.21". Text between numbers keeps its order.
        if (PlayerPrefs.GetString("lang") == "ar") // Ausschliesslich bei Arabisch braucht man das
        {
            // Regulärer Ausdruck, der Leerzeichen und Satzzeichen innerhalb von Zahlen ignoriert
            return Regex.Replace(input, @"\d+([.,]\d+)?", match =>
            {
                return ReverseNumber(match.Value);
            });
        }
        else
        {
            return input;
        }
    }

    // Drehen der Zahl
    private static string ReverseNumber(string number)
    {
        return new string(number.Reverse().ToArray());
    }

    // Arabischer Zeichen drehen
    public static string Reverse(this string input)
    {
        // Unlike NummerRichtigAnzeigen, this reverses the whole string character by character, so
        // "ab 12" becomes "21 ba". It applies only when "ar" is stored.
        if (PlayerPrefs.GetString("lang") == "ar") // Ausschliesslich bei Arabisch braucht man das
        {
            char[] charArray = input.ToCharArray();
            System.Array.Reverse(charArray);
            return new string(charArray);
        }
        else
        {
            return input;
        }
    }

    // ScrollViews whose wheel step is already scaled; a view that is rebuilt keeps its scaled step.
    private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<ScrollView, object> beschleunigteScrollViews = new System.Runtime.CompilerServices.ConditionalWeakTable<ScrollView, object>();

    // Scales the wheel step by the app-wide factor once per ScrollView, e.g. 18 × 200.
    public static void ScrollGeschwindigkeitSetzen(this ScrollView scrollView)
    {
        if (!beschleunigteScrollViews.TryGetValue(scrollView, out _))
        {
            beschleunigteScrollViews.Add(scrollView, null);
            scrollView.mouseWheelScrollSize *= ApiSettings.appScrollViewSpeed;
        }
    }
}
