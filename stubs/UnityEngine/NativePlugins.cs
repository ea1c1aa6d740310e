// Engine stand-in: native plug-ins. A DllImport of the game resolves to lib<name>.so beside the
// assemblies; a library that exports UnitySetSendMessage is handed the player's UnitySendMessage,
// whose messages reach their object on the next frame through GameObject.SendMessage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	internal static unsafe class NativePlugins
	{
		static readonly Queue<(string target, string method, string message)> messages = new Queue<(string, string, string)>();
		static readonly HashSet<Assembly> installed = new HashSet<Assembly>();

		public static void Install(Assembly assembly)
		{
			if (installed.Add(assembly))
				NativeLibrary.SetDllImportResolver(assembly, Resolve);
		}

		static IntPtr Resolve(string libraryName, Assembly assembly, DllImportSearchPath? searchPath)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "lib" + libraryName + ".so");
			if (!File.Exists(file))
				return IntPtr.Zero;
			IntPtr handle = NativeLibrary.Load(file);
			IntPtr setter;
			if (NativeLibrary.TryGetExport(handle, "UnitySetSendMessage", out setter))
				((delegate* unmanaged<IntPtr, void>)setter)((IntPtr)(delegate* unmanaged<IntPtr, IntPtr, IntPtr, void>)&UnitySendMessage);
			return handle;
		}

		[UnmanagedCallersOnly]
		static void UnitySendMessage(IntPtr target, IntPtr method, IntPtr message)
		{
			messages.Enqueue((Marshal.PtrToStringUTF8(target), Marshal.PtrToStringUTF8(method), Marshal.PtrToStringUTF8(message)));
		}

		public static void DeliverMessages()
		{
			int count = messages.Count;
			for (int i = 0; i < count; i++)
			{
				(string target, string method, string message) = messages.Dequeue();
				GameObject go = Runtime.FindByPath(target);
				if (go == null)
					Debug.LogError("UnitySendMessage: object " + target + " not found");
				else
					go.SendMessage(method, message);
			}
		}
	}
}
