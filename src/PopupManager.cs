/*
 * Queues titled messages and plays them back one at a time, each for about one second of real
 * time. The manager is created lazily the first time a message is sent and survives scene loads.
 * Send enqueues a PopupMessage on that shared instance. Update, running on the instance, dequeues
 * the next message only once the current one has finished, logs it, and counts its time down with
 * Tick until isFinished clears the slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("")]
public class PopupManager : MonoBehaviour
{
    private static string defaultTitle;
    private static Texture2D defaultIcon;

    private static PopupManager _instance;
    private PopupMessage currentMessage;
    private float lastTime;
    private Queue<PopupMessage> pendingMessages = new Queue<PopupMessage>(10);

    private static PopupManager instance
    {
        get
        {
            // Unity's overloaded bool test also treats a destroyed manager as missing, so a new
            // one is built in that case.
            if (!_instance)
            {
                // create a persistent game object to house the script
                _instance = new GameObject("PopupManager").AddComponent<PopupManager>();
                // Seeding lastTime here makes the first Update delta measure from creation rather
                // than from startup.
                _instance.lastTime = Time.realtimeSinceStartup;
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public static void Send(string inMessage)
    {
        // The localized title is cached once it is found; an empty lookup is retried on the next
        // call.
        if (string.IsNullOrEmpty(defaultTitle))
        {
            defaultTitle = Localizer.GiveText("DEFAULT_POPUP_TITLE");
        }

        Send(defaultTitle, inMessage);
    }

    public static void Send(string inTitle, string inMessage)
    {
        instance.pendingMessages.Enqueue(new PopupMessage(inTitle, inMessage));
    }

    private void Update()
    {
        // Real time is used, so popups keep counting down while Time.timeScale is zero.
        float deltaTime = Time.realtimeSinceStartup - lastTime;
        lastTime = Time.realtimeSinceStartup;

        if (currentMessage == null && pendingMessages.Count > 0)
        {
            // A message dequeued here is also ticked in the same frame.
            currentMessage = pendingMessages.Dequeue();
            Debug.Log("[" + currentMessage.title + "]" + currentMessage.message);
        }

        if (currentMessage != null)
        {
            currentMessage.Tick(deltaTime);
            if (currentMessage.isFinished)
            {
                currentMessage = null;
            }
        }
    }
}

public class PopupMessage
{
    private const float MESSAGE_TIME = 1f;

    public PopupMessage(string inTitle, string inMessage)
    {
        title = inTitle;
        message = inMessage;

        timeLeft = MESSAGE_TIME;
    }

    public string title { get; protected set; }
    public string message { get; protected set; }
    public float timeLeft { get; protected set; }
    public bool isFinished { get; protected set; }

    public void Tick(float deltaTime)
    {
        timeLeft -= deltaTime;
        // The test is strictly below zero: with MESSAGE_TIME 1 and deltas of 0.5, time left goes
        // 0.5, then 0, then -0.5, so the message finishes on the third tick.
        isFinished = timeLeft < 0;
    }
}
