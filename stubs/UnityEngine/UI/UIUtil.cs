// Stand-in helper for Unity's UI stand-in: component look-ups that never add components (GetComponent on a
// placeholder object adds the asked type, which a look-up for a CanvasGroup/Canvas/Mask must not do).
using System.Collections.Generic;

namespace UnityEngine.UI
{
    internal static class UIUtil
    {
        internal static T Peek<T>(GameObject go) where T : class
        {
            if (go == null) return null;
            var comps = go.GetComponents<Component>();
            for (int i = 0; i < comps.Length; i++)
            {
                var t = comps[i] as T;
                if (t != null && comps[i] != null) return t;
            }
            return null;
        }

        internal static T Peek<T>(Component c) where T : class { return c == null ? null : Peek<T>(c.gameObject); }

        /// <summary>
        /// For a control on a placeholder object (its prefab is not on disk): the part Unity's default control has at
        /// that child path (e.g. an InputField's "Placeholder" Text), made as a placeholder child. Null otherwise.
        /// </summary>
        internal static T PlaceholderPart<T>(Component owner, string path) where T : Component
        {
            if (owner == null || owner.gameObject == null || !owner.gameObject.m_IsPlaceholder) return null;
            Transform t = owner.transform.Find(path);
            return t != null ? t.GetComponent<T>() : null;
        }

        internal static void PeekAll<T>(GameObject go, List<T> results) where T : class
        {
            if (go == null) return;
            var comps = go.GetComponents<Component>();
            for (int i = 0; i < comps.Length; i++)
            {
                var t = comps[i] as T;
                if (t != null && comps[i] != null) results.Add(t);
            }
        }

        /// <summary>Nearest component of type T on the object or its parents (without adding any).</summary>
        internal static T PeekInParents<T>(Transform t) where T : class
        {
            while (t != null)
            {
                var c = Peek<T>(t.gameObject);
                if (c != null) return c;
                t = t.parent;
            }
            return null;
        }

        /// <summary>Canvas groups from the object up, stopping after one that ignores parent groups (Unity's rule).</summary>
        internal static bool GroupsAllow(Transform t, bool forRaycast)
        {
            var groups = new List<CanvasGroup>();
            while (t != null)
            {
                groups.Clear();
                PeekAll(t.gameObject, groups);
                bool stop = false;
                foreach (var g in groups)
                {
                    if (!g.enabled) continue;
                    if (forRaycast ? !g.blocksRaycasts : !g.interactable) return false;
                    if (g.ignoreParentGroups) stop = true;
                }
                if (stop) return true;
                t = t.parent;
            }
            return true;
        }

        /// <summary>Strips rich-text tags (&lt;color=..&gt;, &lt;b&gt;, &lt;size=..&gt;...) for measuring.</summary>
        internal static string StripTags(string s)
        {
            if (string.IsNullOrEmpty(s) || s.IndexOf('<') < 0) return s ?? "";
            var sb = new System.Text.StringBuilder(s.Length);
            int i = 0;
            while (i < s.Length)
            {
                if (s[i] == '<')
                {
                    int close = s.IndexOf('>', i);
                    if (close > i)
                    {
                        string tag = s.Substring(i + 1, close - i - 1).TrimStart('/').ToLowerInvariant();
                        int eq = tag.IndexOf('=');
                        string tagName = (eq >= 0 ? tag.Substring(0, eq) : tag).Trim();
                        if (tagName == "b" || tagName == "i" || tagName == "color" || tagName == "size" || tagName == "material" || tagName == "quad")
                        {
                            i = close + 1;
                            continue;
                        }
                    }
                }
                sb.Append(s[i]);
                i++;
            }
            return sb.ToString();
        }
    }
}
