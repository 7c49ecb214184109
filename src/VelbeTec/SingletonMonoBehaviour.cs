/*
 * Lazily creates a singleton component T on its own GameObject, kept across scene loads by
 * DontDestroyOnLoad; OnDestroy clears the reference and OnApplicationQuit destroys the object.
 */
using UnityEngine;

namespace VelbeTec
{
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		protected static T m_instance;
		public static T Instance
		{
			get
			{
				if( m_instance == null )
				{
					CreateInstance();
				}
				return m_instance;
			}
		}

		public static void CreateInstance()
		{
			if( m_instance == null )
			{
				GameObject go = new GameObject( string.Format( "[{0}]", typeof( T ).Name ) );
				m_instance = go.AddComponent<T>();
				DontDestroyOnLoad( go );
			}
		}

		protected void OnDestroy()
		{
			m_instance = null;
		}

		protected void OnApplicationQuit()
		{
			if( m_instance != null )
				Destroy( m_instance.gameObject );
		}
	}
}
