/*
 * Lazily loads a ScriptableObject singleton T from Resources under config/ plus the type name,
 * trying the path with an _Android suffix first and then the plain path. If neither asset exists,
 * an empty runtime instance from CreateInstance is used. Destroy clears the cache so the next
 * Instance access loads again.
 */
using UnityEngine;

namespace VelbeTec
{
    public class SingletonScriptable<T> : ScriptableObject where T : ScriptableObject, new()
    {
        private static T m_instance;

        public static T Instance
        {
            get
            {
                if( m_instance == null )
                {
                    T sco = null;
                    string path = GetPath();
                    if( path != "" )
                    {
                        if( sco == null )
                            sco = Resources.Load<T>( path + "_Android" );

                        if( sco == null )
                            sco = Resources.Load<T>( path );
                    }

                    if( sco != null )
                        m_instance = sco;
                    else
                        m_instance = CreateInstance<T>();
                }

                return m_instance;
            }
        }


        private static string GetPath()
        {
            return "config/" + typeof( T ).Name;
        }


        public void Load()
		{
        }
        public static void Destroy()
        {
            m_instance = null;
        }


    }
}
