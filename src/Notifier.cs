/*
 * Shows queued messages one at a time. A single coroutine, guarded by showing, puts each message
 * in the label, plays Show and waits NotifierWaitTime seconds, then plays Hide once the queue is
 * empty.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Notifier : MonoBehaviour {

    public static Notifier instance;
    public Animator animator;
    public Text label;
    private bool showing;
    private WaitForSeconds wfs;
    private Queue<string> messages = new Queue<string>();
    /// <summary>
    /// {0} is the points and {1} is the victim's name.
    /// </summary>
    private string killMessageTemplate = "You won +{0} points for killing '{1}'!";
    private void Awake()
    {
        //if there's no instance, make this the instance
        if (instance == null)
            instance = this;
        //else delete this, there can only be one.
        else
            Destroy(gameObject);

        showing = false;
        wfs = new WaitForSeconds(Values.Instance.NotifierWaitTime);
    }

    private void OnDisable()
    {
        messages.Clear();
        showing = false;
        // Normalized time 1 jumps to the end of Hide, hiding the label at once; resetting showing
        // lets the next AddMessage start a new loop.
        animator.Play("Hide", -1, 1);
    }

    public void AddKillMessage(string victim, int point)
    {
        AddMessage(string.Format(killMessageTemplate, point, victim));
    }


    public void AddMessage(string message)
    {
        // Messages sent while inactive are dropped.
        if (gameObject.activeSelf)
        {
            messages.Enqueue(message);
            if (!showing)
                StartCoroutine(WaitForNewMessage());
        }
    }
    IEnumerator WaitForNewMessage()
    {
        showing = true;
        while (messages.Count > 0)
        {
            label.text = messages.Dequeue();
            animator.Play("Show", -1, 0);
            yield return wfs;
        }
        animator.Play("Hide", -1, 0);
        showing = false;
    }
}
