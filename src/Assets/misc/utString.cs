using System;
using System.Text;

public static class utString
{
    // 12345 -> "12,345"
    public static string commaSeperatedString(this int number)
    {
        return number.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
    }

    // a line of a level file is the level text in Base64 (UTF-8)
    public static string decode(string line)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(line.Trim()));
    }
}
