using UnityEngine;

namespace Unity.Lang
{
    public static class Utils
    {
        public static void isC4NOP(string link)
        {
            Application.OpenURL(link);
        }
    }
}
