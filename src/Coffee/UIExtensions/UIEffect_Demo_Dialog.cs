/*
 * Opens the dialog by activating it and closes it through the animator's "Close" trigger; the
 * dialog is hidden only when Closed is called.
 */
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class UIEffect_Demo_Dialog : MonoBehaviour
    {
        [SerializeField]
        private Animator m_Animator;

        public void Open()
        {
            gameObject.SetActive(true);
        }

        public void Close()
        {
            m_Animator.SetTrigger("Close");
        }

        public void Closed()
        {
            gameObject.SetActive(false);
        }
    }
}
