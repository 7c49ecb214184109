/*
 * Empty ScriptableObject asset type, created from the Common/BuildCommonSet menu.
 */
using Newtonsoft.Json;
using UnityEngine;

[CreateAssetMenu(fileName = "BuildSettings", menuName = "Common/BuildCommonSet", order = 0)]
public class BuildSettingsCommon : ScriptableObject
{
}
