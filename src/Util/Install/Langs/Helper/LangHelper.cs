/*
 * Maps the current culture to a MultiLangType language by the two-letter prefix of the culture's
 * name, defaulting to English. The thread culture is tried before CultureInfo.CurrentCulture, and
 * the first one whose lowercase name starts with a dictionary key decides. Only the English
 * fallback is stored through bInitLang; a match is returned directly and is worked out again on
 * the next read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace PEOfficeAddIn.Util.Install.Langs.Helper
{
    public class LangHelper
    {
        private static MultiLangType curLangEnum = MultiLangType.ENG;

        /// <summary>
        /// Every key has two letters, so at most one key can prefix a given culture name, and the
        /// order of the search does not matter; e.g. "zh-cn" and "zh-tw" both give CHS.
        /// </summary>
        private static readonly Dictionary<string, MultiLangType> DictLangs = new Dictionary<string, MultiLangType>
        {
            {"en", MultiLangType.ENG},
            {"zh", MultiLangType.CHS},
            {"nl", MultiLangType.NLD},
            {"fr", MultiLangType.FRA},
            {"de", MultiLangType.DEU},
            {"it", MultiLangType.ITA},
            {"ja", MultiLangType.JPN},
            {"pt", MultiLangType.PTG},
            {"es", MultiLangType.ESP},
            {"ru", MultiLangType.RUS},
            {"ko", MultiLangType.KOR}
        };

        private static bool bInitLang = false;

        public static MultiLangType CurLang
        {
            get
            {
                if (!bInitLang)
                {
                    curLangEnum = MultiLangType.ENG;

                    // 获取CultureInfo对象。
                    CultureInfo ci = CultureInfo.CurrentCulture;
                    
                    string sysCulture = ci.Name.ToLower();

                    // 获取CultureInfo对象。
                    CultureInfo threadInfo = Thread.CurrentThread.CurrentCulture;

                    string threadCulture = threadInfo.Name.ToLower();

                    string[] guessCultures = {threadCulture, sysCulture};
                    var keys = new List<string>(DictLangs.Keys);
                    foreach (var culture in guessCultures)
                    {
                        // An empty culture name, as the invariant culture has, matches no key.
                        var foundLang = keys.Find(o => culture.StartsWith(o));
                        if (!string.IsNullOrEmpty(foundLang))
                        {
                            return DictLangs[foundLang];
                        }
                    }

                    curLangEnum = MultiLangType.ENG;
                    bInitLang = true;
                }
                return curLangEnum;
            }
        }
    }
}
