using System;
using System.Resources;

namespace Quarovan.Standard.Language
{
    public static class LocalizationManager
    {
        /// <summary>
        /// Reads key from the translation resource embedded beside the type (Type.resx).
        /// </summary>
        public static string GetTranslatedText(Type type, string key)
        {
            return new ResourceManager(type).GetString(key);
        }
    }
}
