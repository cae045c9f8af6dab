// Stand-in for the UnityScript and Boo runtime libraries that ship with the Unity 3 engine (not the
// real libraries): only the helpers the converted scripts call.
using System.Globalization;

namespace UnityScript.Lang
{
    public static class Extensions
    {
        public static int get_length(System.Array array) { return array.Length; }
        public static int get_length(string text) { return text.Length; }
    }

    public static class UnityBuiltins
    {
        public static int parseInt(string text) { return int.Parse(text, CultureInfo.InvariantCulture); }
        public static int parseInt(float value) { return (int)value; }
        public static float parseFloat(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string left, string right) { return left + right; }
    }
}
