using UnityEngine;

namespace RoboRyanTron.SearchableEnum
{
    /// <summary>
    /// An attribute for enums that allow for it to easily be drawn in a search dropdown window.
    /// This can be used with any enum, but is most useful in enums with many values.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SearchableEnumAttribute : PropertyAttribute
    {
        /// <summary>
        /// Carries no settings; its presence on a field is the whole signal.
        /// </summary>
        public SearchableEnumAttribute() { }
    }

    /// <summary>
    /// A sample asset file with two KeyCodes. One has the attribute, the other doesn't.
    /// Use this as a quick way to see how the extension affects an enum.
    /// </summary>
    [CreateAssetMenu]
    public class SearchableEnumDemo : ScriptableObject
    {
        /// <summary>
        /// Both fields are KeyCode, so the attribute is the only difference between them in the
        /// inspector.
        /// </summary>
        [Tooltip("This enum is fucking miserable.")]
        public KeyCode LameKeyCode;
        [Tooltip("The finest enum browsing experience one can have.")]
        [SearchableEnum]
        public KeyCode AwesomeKeyCode;
    }
}
