/*
 * A serializable holder for one list of strings, starting empty.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SerializedStringList
{
    public List<string> list = new List<string>();
}
