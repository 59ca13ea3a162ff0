// Stand-in for the Unity engine's UI, events, drag messages and scene loading, and for the ad
// service (UnityEngine.Advertisements), which prints the ad it shows instead of showing it.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Image : Behaviour
    {
        public Sprite sprite;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    /// <summary>
    /// Dragging moves the content; once let go it glides on with its velocity, which slows down.
    /// </summary>
    public class ScrollRect : Behaviour, IBeginDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public Vector2 velocity;
        bool dragged;

        public void OnBeginDrag(PointerEventData eventData) { dragged = true; }

        public void OnEndDrag(PointerEventData eventData) { dragged = false; }

        public void OnDrag(PointerEventData eventData)
        {
            content.anchoredPosition = (Vector3)content.anchoredPosition + eventData.delta;
            velocity = eventData.delta * (1 / Time.unscaledDeltaTime);
        }

        internal void Move(float dt)
        {
            if (dragged) return;
            content.anchoredPosition = (Vector3)content.anchoredPosition + velocity * dt;
            velocity = velocity * MathF.Pow(0.135f, dt);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene loads at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName) { Engine.current.sceneToLoad = sceneName; }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Initialize(string gameId)
        {
            Engine.current.adsReady = true;
            Console.WriteLine("ads ready " + gameId);
        }

        public static bool IsReady(string placementId) => Engine.current.adsReady;

        public static void Show(string placementId) { Show(placementId, new ShowOptions()); }

        /// <summary>
        /// Shows the ad when the service is ready and reports Finished, else reports Failed.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (Engine.current.adsReady) Console.WriteLine("ad " + placementId);
            showOptions.resultCallback?.Invoke(Engine.current.adsReady ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
