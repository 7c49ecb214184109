/*
 * While this UI element is dragged, an icon object follows the pointer and a physics ray is cast
 * each frame from the main camera through the icon's position. OnBeginDrag and OnDrag set
 * isDragging, Update raycasts while it is true, and OnEndDrag clears it, casts one last ray at the
 * release point and returns the icon to this object. Each hit goes first to DragRaycastManager,
 * when one exists, and then to an IDragRaycastReceiver on the hit object if its receive tag is
 * accepted.
 */
namespace Solrotix.DragRaycast
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using System.Collections.Generic;

    /// <summary>
    /// UGUI 射线
    /// </summary>
    [AddComponentMenu("DragRaycast/UIDragRaycast")]
    public class UIDragRaycast : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Moved to the pointer during a drag; if left unset, Awake supplies an empty child so
        /// later transform access has a target.
        /// </summary>
        public GameObject mIcon;
        public Vector2 offset = new Vector2(0, 0);
        /// <summary>
        /// Receive tags this emitter may trigger; a receiver whose tag is not listed here is
        /// skipped.
        /// </summary>
        public List<string> emitTags = new List<string>();//进行发射的类型列表

        /// <summary>
        /// Driven only by the drag callbacks, so it is hidden from the inspector.
        /// </summary>
        [HideInInspector]
        public bool isDragging = false;


        RaycastHit _lastRaycastHit;
        void Awake()
        {
            if (mIcon == null)
            {
                GameObject empty = new GameObject();
                // Parenting to this object is what lets the reset at the end of a drag put the
                // icon back here.
                empty.transform.SetParent(transform);
                mIcon = empty;
            }
        }

        #region 拖拽
        public void OnBeginDrag(PointerEventData eventData)
        {
            isDragging = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            isDragging = true;
            // The screen pixel position, with z set to 0, is written as the icon's position and
            // read back as a screen point in Update, so the ray passes through pointer plus
            // offset: pointer (100, 200) with offset (0, -20) aims the ray at screen point (100,
            // 180).
            mIcon.transform.position = eventData.position + offset;
        }

        void Update()
        {
            if (isDragging)
            {
                // Camera.main must exist while a drag is in progress.
                Ray ray = Camera.main.ScreenPointToRay(mIcon.transform.position);
                RaycastHit hit = _lastRaycastHit;
                if (Physics.Raycast(ray, out hit))
                {
                    Debug.DrawLine(ray.origin, hit.point, Color.red);
                    OnRaycastHit(hit);
                }
                else
                {
                    OnRaycastHitCancel();
                    Debug.DrawRay(ray.origin, ray.direction, Color.green);
                }
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            isDragging = false;
            mIcon.transform.position = eventData.position + offset;
            Ray ray = Camera.main.ScreenPointToRay(mIcon.transform.position);
            RaycastHit hit = _lastRaycastHit;
            if (Physics.Raycast(ray, out hit))
            {
                // Unlike Update, this draws only once, so the line is kept visible for 0.3
                // seconds.
                Debug.DrawLine(ray.origin, hit.point, Color.red,0.3f);
                OnRaycastHit(hit);
            }
            else
            {
                OnRaycastHitCancel();
            }

            // Runs after the final raycast, so that raycast still uses the release point.
            mIcon.transform.localPosition = Vector3.zero;
        }

        #endregion

        public void OnRaycastHit(RaycastHit hit)
        {

            //更新管理脚本
            if (DragRaycastManager.Instance != null)
            {
                // The manager sees every hit, including hits on objects that have no receiver.
                DragRaycastManager.Instance.OnRaycastHit(hit);
            }
            //拿到接收的对象
            IDragRaycastReceiver receiver = hit.transform.GetComponent<IDragRaycastReceiver>();
           
            if (receiver == null)
            {                
                return;
            }
            else
            {
                string receiveTag = receiver.GetReceiveTag(); 
         
                if (receiver != null)
                {
                    // An empty receive tag accepts any emitter; otherwise the tag must appear in
                    // emitTags.
                    if(receiveTag == "" || emitTags.Contains(receiveTag))
                    {
                        receiver.OnHitRayCast(hit);
                    }
                }
            }       
        }


        //取消碰撞时候触发
        public void OnRaycastHitCancel()
        {
          
        }
    }
}
