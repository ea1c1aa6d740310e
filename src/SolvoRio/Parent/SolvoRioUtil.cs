/*
 * Converts between the native bridge's text format and dictionaries: stringToDictionary splits an
 * incoming "what=..&code=..&msg=.." reply into three entries for SolvoRio.SolvoRioListener, and
 * dictionaryToString joins outgoing extras into key=value pairs separated by &.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.Text.RegularExpressions;


namespace SolvoRio.Parent
{
	public class SolvoRioUtil
	{
		public const string SOLVORIO_PLATFORM = "SolvoRioProtocol";

		public static Dictionary<String, String> stringToDictionary (String message)
		{
			Dictionary<String, String> retMap = new Dictionary<String, String>();

			// A null message returns an empty dictionary without entering the parser.
			if (message != null) {
				try{
					// Regex.Split keeps captured groups, so "what=3&code=0&msg=ok" yields ["",
					// "3", "0", "ok", ""]; a message that doesn't match yields a single element,
					// words[1] throws, and the catch fills the 1000 placeholders.
					Regex regex = new Regex("what=(.*)&code=(.*)&msg=([\\s\\S]*)");

					String[] words = regex.Split(message);
					if(words != null) {
						String what = words[1];
						String code = words[2];
						String msg = words[3];
						retMap.Add("what", what);
						retMap.Add("code", code);
						retMap.Add("msg", msg);
					}
				}
				catch (Exception e){
					Console.WriteLine("{0} Exception caught.", e);
					retMap.Add("what","1000");
					retMap.Add("code","1000");
					retMap.Add("msg","default1000");
				}
			}
			return retMap;
		}
		
		public static string dictionaryToString(Dictionary<String, String> maps) {
			StringBuilder sb = new StringBuilder();
			if (maps != null) {
				foreach (KeyValuePair<String,String> kvp in maps) {
					if(sb.Length==0){
						// Example: entries a=1 and b=2 become "a=1&b=2"; null or empty maps give
						// "".
						sb.AppendFormat("{0}={1}", kvp.Key,kvp.Value);
					}else{
						sb.AppendFormat("&{0}={1}", kvp.Key,kvp.Value);
					}
				}
			}
			return sb.ToString();
		}
	}
}
