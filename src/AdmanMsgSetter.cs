/*
 * Shows each message carried by Adman.OnSendMsg in the Text component on the same GameObject,
 * while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdmanMsgSetter : MonoBehaviour
{
    private Text msg;

    private void OnEnable()
    {
        Adman.OnSendMsg += PrintMsg;
    }
    private void OnDisable()
    {
        Adman.OnSendMsg -= PrintMsg;
    }
    private void Awake()
    {
        msg = gameObject.GetComponent<Text>();
    }
    void PrintMsg(string text)
    {
        msg.text = text;
    }
}
