// Stand-in for UnityEngine (not Unity): Renderer, MeshRenderer, SpriteRenderer and Camera (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        private Material m_Material;

        // A renderer here always has a material of its own, made on first use.
        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material();
                }
                return m_Material;
            }
            set { m_Material = value; }
        }

        public Material sharedMaterial
        {
            get { return material; }
            set { m_Material = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }

    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> cameras = new List<Camera>();

        [SerializeField]
        private float m_FieldOfView = 60f;
        [SerializeField]
        private float m_OrthographicSize = 5f;

        public Camera()
        {
            cameras.Add(this);
        }

        // The first live, enabled camera on an active object (null if there is none).
        public static Camera main
        {
            get
            {
                cameras.RemoveAll(c => c == null);
                return cameras.Find(c => c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy);
            }
        }

        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        // Screen points are world points here (UI world position = screen position): the ray
        // starts at the point, at the camera's depth, and looks along the camera's forward.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(new Vector3(pos.x, pos.y, transform.position.z), transform.forward);
        }
    }
}
