using UnityEngine;

namespace SolvoRio.Parent
{
	/// <summary>
	/// Lazy singleton component on one shared DontDestroyOnLoad object, so it survives scene loads.
	/// </summary>
	public class SolvoRioSingletonForMono<T> : MonoBehaviour where T : SolvoRioSingletonForMono<T>
	{
		/// <summary>
		/// All closed types share the name "__SolvoRio(Singleton)" but each keeps its own static
		/// object, because statics are per generic instantiation.
		/// </summary>
		private static GameObject _gameObject = null;

		private static T _instance;

		public static T Instance
		{
			get
			{
				return CreateInstance();
			}
		}

		private static T CreateInstance()
		{
			if (null == _instance)
			{
				if (_gameObject == null)
				{
					_gameObject = new GameObject("__SolvoRio(Singleton)");
					DontDestroyOnLoad(_gameObject);
				}
				
				// An existing component is reused first, so Initialise runs only when the
				// component is newly added.
				_instance = _gameObject.GetComponent<T>();
				if (_instance == null)
				{
					_instance = _gameObject.AddComponent<T>();
					_instance.Initialise();
				}
			}
			return _instance;
		}

		public virtual void Initialise()
		{
			
		}
	}
}
