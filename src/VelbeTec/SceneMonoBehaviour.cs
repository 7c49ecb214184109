/*
 * Lazily creates a per-scene singleton component T on a new GameObject named after the type;
 * OnDestroy clears the reference, so the next Instance access creates a new one.
 */
using UnityEngine;

namespace VelbeTec
{
	public class SceneMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T m_instance;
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
				m_instance = new GameObject( string.Format( "[{0}]", typeof( T ).Name ) ).AddComponent<T>();
			}
		}

		protected void OnDestroy()
		{
			m_instance = null;
		}
	}
}
