/*
 * Declares a singleton class that adds no members of its own.
 */
using UnityEngine;
using UnityEngine.Events;
using TelbeNex;
using VelbeTec;

public class TaskManager : Singleton<TaskManager>
{
}
