/*
 * Holds the level editor's working values, board text, command text and pair count, in static
 * fields so they survive loading the Game scene and returning. They are read from PlayerPrefs once
 * per run, shown in three input fields, updated when a field finishes editing, and written to
 * PlayerPrefs whenever RefreshData runs, including on the OnRefreshEditData event. Buttons copy or
 * paste all three as one tab-separated line, open the board or command panels, and start a test
 * play.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TelbeNex;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;

public class UIEditMain : MonoBehaviour
{
    public GameObject buttonTryPlay;
    public InputField boardField;
    public InputField commandField;
    public InputField pairsField;
    public GameObject rootBoardEdit;
    public GameObject rootCommandEdit;

    public static string LastEditBoard = ""; // 2x2:1111
    public static string LastEditCommand = "";
    public static int LastEditPairs = 6;
    public static int LastEditLevel = 1;
    public static bool TryPlayFlag = false;
    /// <summary>
    /// Stays true for the rest of the run, so later visits keep the static values instead of
    /// rereading PlayerPrefs.
    /// </summary>
    public static bool firstEnter = false;
    // Start is called before the first frame update
    void Start()
    {
        if (!firstEnter)
        {
            firstEnter = true;

            LastEditBoard = PlayerPrefs.GetString("edit-board", "4x4:1111111111111111");
            LastEditCommand = PlayerPrefs.GetString("edit-command", "");
            LastEditPairs = PlayerPrefs.GetInt("edit-pairs", 4);
        }

        this.RefreshData();
        boardField.onEndEdit.AddListener((v) =>
        {
            LastEditBoard = v.Trim();
        });
        commandField.onEndEdit.AddListener((v) =>
        {
            LastEditCommand = v.Trim();
        });
        pairsField.onEndEdit.AddListener((v) =>
        {
            // TryParse overwrites the 3 with 0 when the text is not a number, so a non-numeric
            // entry stores 0.
            int pairs = 3;
            int.TryParse(v, out pairs);
            LastEditPairs = pairs;
        });
    }

    void OnEnable()
    {
        GlobalEvent.Addlistener(GlobalEvents.OnRefreshEditData, RefreshData);
    }

    void OnDisable()
    {
        GlobalEvent.Removelistener(GlobalEvents.OnRefreshEditData, RefreshData);
    }

    public void RefreshData()
    {
        boardField.text = LastEditBoard;
        commandField.text = LastEditCommand;
        pairsField.text = "" + LastEditPairs;

        // Field edits reach PlayerPrefs only here, the next time RefreshData runs.
        PlayerPrefs.SetString("edit-board", LastEditBoard);
        PlayerPrefs.SetString("edit-command", LastEditCommand);
        PlayerPrefs.SetInt("edit-pairs", LastEditPairs);
    }

    public void OnButtonDown(string type)
    {
        switch (type)
        {
            case "copy_all":
                {
                    var splitChar = "\t";
                    // Order is pairs, command, board, separated by tabs, e.g. 4, a tab, the
                    // command, a tab, then "4x4:1111111111111111".
                    GUIUtility.systemCopyBuffer =
                        $"{LastEditPairs}{splitChar}{LastEditCommand}{splitChar}{LastEditBoard}";
                    break;
                }
            case "paste_all":
                {
                    var splitChar = "\t";
                    var fields = GUIUtility.systemCopyBuffer.Split(new string[] { splitChar },
                        StringSplitOptions.None);
                    // Split returns at least one field; a pair count of 0 or non-numeric text
                    // leaves LastEditPairs as it was, while command and board are taken whenever
                    // present.
                    var pairs = 0;
                    int.TryParse(fields[0], out pairs);
                    if (fields.Length > 0 && pairs != 0)
                    {
                        LastEditPairs = pairs;
                    }

                    if (fields.Length > 1)
                    {
                        LastEditCommand = fields[1];
                    }

                    if (fields.Length > 2)
                    {
                        LastEditBoard = fields[2];
                    }

                    RefreshData();
                    break;
                }
            case "board":
                {
                    rootBoardEdit.gameObject.SetActive(true);
                    break;
                }
            case "command":
                {
                    if (rootCommandEdit.gameObject.activeSelf)
                    {
                        rootCommandEdit.gameObject.SetActive(false);
                    }
                    else
                    {
                        rootCommandEdit.gameObject.SetActive(true);
                    }

                    break;
                }
            case "play":
                {
                    if (LastEditBoard == "")
                    {
                        return;
                    }

                    // Set before the Game scene loads to mark this as a test play.
                    TryPlayFlag = true;
                    SceneManager.LoadScene("Game");
                    break;
                }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Five characters with an 'x' and a ':' is the shortest shape allowed, as in "2x2:1";
        // nothing else about the text is checked here.
        if (LastEditBoard.Length >= 5 && LastEditBoard.Contains("x") &&
            LastEditBoard.Contains(":"))
        {
            buttonTryPlay.SetActive(true);
        }
        else
        {
            buttonTryPlay.SetActive(false);
        }
    }
}
