/*
 * Declares only private path constants on a singleton component, and the class has no other
 * members.
 */
using UnityEngine;
using UnityEngine.U2D;
using VelbeTec;

public class ResourcesManager : SingletonMonoBehaviour<ResourcesManager>
{
    private const string SPRITE_LOAD_PATH = "atlas/pic";
    private const string PREFAB_LOAD_PATH = "prefabs/pic";
    private const string PAPER_LOAD_PATH  = "bg/bg";
    const string PREVIEW_PATH = "preview";
}
