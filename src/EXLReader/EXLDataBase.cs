/*
 * Base ScriptableObject for table assets that exposes a serialized count and saved-date text,
 * read-only; no code here sets either.
 */
using UnityEngine;

namespace EXLReader
{
    public abstract class EXLDataBase : ScriptableObject
    {
        [SerializeField] protected int _Count;

        [SerializeField] protected string _SavedDate;

        public int Count
        {
            get { return _Count; }
        }

        public string SavedDate
        {
            get { return _SavedDate; }
        }
    }
}
