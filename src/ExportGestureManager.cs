/*
 * Records drawn gestures as named patterns in a JSON file in the cache folder. On each recognition
 * it shows one toggle per drawn line, cloning the CloseLine template as needed, so each line can
 * be marked as closed. ButtonEvent_CreatAssetData builds a GesturePattern from the detector's
 * lines and those toggles. It names the pattern after the active toggle's parent object, appends
 * it to the in-memory data and rewrites the whole file. Awake loads that data, and this must
 * happen before any save.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Linq;

[System.Serializable]
public class GestureSaveData {
    /// <summary>
    /// Each entry is one GesturePattern serialized as a JSON string, so the file holds JSON strings
    /// nested inside JSON.
    /// </summary>
    public List<string> Datas = new List<string>();
}

public class ExportGestureManager : MonoBehaviour {
    public ToggleGroup m_ToggleGroup;
    public GestureRecognizer.DrawDetector m_DrawDetector;

    public Text Label_Info;
    public Toggle CloseLine;

    //Save file name
    static string GestureSaveFileName = "";

    [Header("Test Process")]
    public int Num1 = 867;
    public int Num2 = 103;

    private List<Toggle> m_ToggleList;

    GestureSaveData thisSaveData;
    void Awake() {
        Debug.Log("Application Persistant Path : " + Application.persistentDataPath);
        Debug.Log("Application Cache Folder : " + FileUtils.GetCachePath(""));

        GestureSaveFileName = FileUtils.GetCachePath("") + "/GestureData";
        LoadSaveData();
    }

    void Start() {
        m_DrawDetector.OnRecognize.AddListener(OnRecognize);
        // The template toggle itself is kept at index 0 and serves the first line.
        m_ToggleList = new List<Toggle>() {
            CloseLine
        };
        m_ToggleList.ForEach(delegate (Toggle t) {
            t.isOn = false;
            t.gameObject.SetActive(false);
        });
    }

    void Update() {

    }

    public void OnToggle(bool isON) {
    }

    public void OnRecognize(RecognitionResult _result) {
        Label_Info.text = "";

        // Every toggle is hidden first, and then only as many as there are lines are shown again.
        // Extra clones are kept for reuse.
        m_ToggleList.ForEach(delegate (Toggle t) {
            t.isOn = false;
            t.gameObject.SetActive(false);
        });

        // Clears the pattern-name choice, so a new save needs a fresh selection.
        m_ToggleGroup.SetAllTogglesOff();
        //Get Last Gesture data
        var gestureData = m_DrawDetector.GetData();

        if (gestureData == null || gestureData.lines.Count == 0) {
            return;
        }

        for (int i = 0; i < gestureData.lines.Count; i++) {
            if (i >= m_ToggleList.Count) {
                m_ToggleList.Add(
                    Instantiate(CloseLine, CloseLine.transform.parent)
                );
            }
            m_ToggleList[i].gameObject.SetActive(true);
            // Each toggle is named after the index of its line.
            m_ToggleList[i].name = "" + i;
            m_ToggleList[i].isOn = false;
        }
    }

    public void ButtonEvent_Clear() {
        m_DrawDetector.ClearLines();
    }

    public void ButtonEvent_ExportData() {
        Debug.Log("Saved File Path : " + GestureSaveFileName);
    }

    public void ButtonEvent_ClearData() {
        // Only the file is removed. thisSaveData keeps its entries, so the next save writes them
        // again.
        if (File.Exists(GestureSaveFileName)) {
            File.Delete(GestureSaveFileName);
        }
    }

    public void ButtonEvent_CreatAssetData() {
        var gestureData = m_DrawDetector.GetData();
        // The parent name of this toggle becomes the pattern id.
        var activeToggle = m_ToggleGroup.ActiveToggles().FirstOrDefault();

        if (gestureData == null || gestureData.lines.Count == 0 || activeToggle == null) {
            return;
        }

        GestureRecognizer.GestureData newGestureData = new GestureRecognizer.GestureData();

        var lines = m_DrawDetector.GetLines();

        for (int i = 0; i < lines.Count; i++) {
            // Line i is paired with toggle i, and lines with no points are skipped.
            if (lines[i].Points.Length != 0) {
                GestureRecognizer.GestureLine gestureLine = new GestureRecognizer.GestureLine() {
                    points = new List<Vector2>(lines[i].Points),
                    closedLine = m_ToggleList[i].gameObject.activeSelf && m_ToggleList[i].isOn
                };
                newGestureData.lines.Add(gestureLine);
            }
        }
        var jsonStr = JsonUtility.ToJson(
            new GestureRecognizer.GesturePattern() {
                id = activeToggle.transform.parent.name,
                gesture = newGestureData
            }
        );

        thisSaveData.Datas.Add(jsonStr);
        WriteSaveData();

        Label_Info.text = "Save Success";
    }

    public void WriteSaveData() {
        // The file is overwritten with the complete list each time.
        string outJson = JsonUtility.ToJson(thisSaveData);
        Debug.Log(outJson);
        StreamWriter sWriter = new StreamWriter(GestureSaveFileName);
        sWriter.Write(outJson.ToCharArray());
        sWriter.Close();
    }

    public void LoadSaveData() {
        if (!File.Exists(GestureSaveFileName)) {
            thisSaveData = new GestureSaveData();
        } else {
            StreamReader sReader = new StreamReader(GestureSaveFileName);
            string inJson = sReader.ReadToEnd();
            sReader.Close();
            thisSaveData = JsonUtility.FromJson<GestureSaveData>(inJson);
        }
    }
}
