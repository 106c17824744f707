/*
 * Wraps the Windows kernel32 private-profile functions to read and write single values in INI
 * files by section and key, so it only works where kernel32.dll can be loaded.
 */
using System.Text;
using System.Runtime.InteropServices;

public class IniFile
{
    [DllImport("kernel32.dll")]
    private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int Size, string filePath);

    [DllImport("Kernel32.dll")]
    private static extern long WritePrivateProfileString(string Section, string Key, string val, string filePath);

    public void IniWriteValue(string Section, string Key, string Value, string avaPath)
    {
        WritePrivateProfileString(Section, Key, Value, avaPath);
    }

    public string IniReadValue(string Section, string Key, string avsPath)
    {
        // Reads into a 2000-character buffer. A missing key yields the empty default, and a longer
        // value comes back cut to fit.
        StringBuilder temp = new StringBuilder(2000);
        int i = GetPrivateProfileString(Section, Key, string.Empty, temp, 2000, avsPath);
        
        return temp.ToString();
    }
}
