/*
 * Lazily builds one shared T on first Instance access; Destroy drops it so the next access builds
 * anew.
 */
namespace VelbeTec
{
	public class Singleton<T> where T : class, new()
	{
		private static T m_instance;
		public static T Instance
		{
			get
			{
				if( m_instance == null )
				{
					m_instance = new T();
				}
				return m_instance;
			}
		}

		public static void Destroy()
		{
			m_instance = null;
		}
	}
}
