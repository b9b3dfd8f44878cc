/*
 * Writes the given label into text_time.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVideoRecordCenterDownTimeLineTimeGroupItem : MonoBehaviour
{
    [SerializeField] private Text text_time;
    public void Init(string time)
    {
        text_time.text = time;
    }
}
