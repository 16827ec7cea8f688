/*
 * Shows a message that rises from y -120 to 0 over two seconds, then hides it; each new message
 * restarts the animation and timer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ToastControllor : MonoSingletonBase<ToastControllor>
{
    public EasyFontTextMesh text;
    private Coroutine hideRoutine;
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public override void Init()
    {
        
    }

    public void ShowText(string str)
    {
        text.gameObject.SetActive(true);
        text.text = str;
        // Stopping the old hide keeps it from hiding a newer message early.
        if (hideRoutine != null)
        {
            StopCoroutine(hideRoutine);
        }
        hideRoutine = StartCoroutine(IEHide());
    }

    IEnumerator IEHide()
    {
        // Kills any earlier rise so it cannot fight the new one.
        text.transform.DOKill();
        text.transform.localPosition = new Vector3(0, -120, 0);
        text.transform.DOLocalMoveY(0, 2f);
        yield return new WaitForSeconds(2f);
        text.gameObject.SetActive(false);
        hideRoutine = null;
    }
}
