using UnityEngine;

namespace TinyFrameWork
{
    /// <summary>
    /// Finds the parts of a window by path.
    /// </summary>
    public static class GameUtility
    {
        /// <summary>
        /// The path is tried below the object first (inactive children included), then the same
        /// search runs in each child in turn, depth first; null when nothing matches.
        /// </summary>
        public static Transform FindDeepChild(GameObject parent, string path)
        {
            Transform found = parent.transform.Find(path);
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in parent.transform)
            {
                found = FindDeepChild(child.gameObject, path);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static T FindDeepChild<T>(GameObject parent, string path) where T : Component
        {
            Transform found = FindDeepChild(parent, path);
            return found == null ? null : found.GetComponent<T>();
        }

        public static void SetActive(GameObject parent, string path, bool active)
        {
            Transform found = FindDeepChild(parent, path);
            if (found != null)
            {
                found.gameObject.SetActive(active);
            }
        }
    }
}
