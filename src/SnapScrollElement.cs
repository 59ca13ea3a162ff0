/*
 * Scales one carousel element by how near it is to the centre and raises onBecomeChosen each time
 * it enters the chosen zone. SnapScroll calls SetPosition every frame with the content offset.
 * Update compares the element's resulting offset with a distance of its width times
 * witdhPartToChoose.
 */
using UnityEngine;
using UnityEngine.Events;

public class SnapScrollElement : MonoBehaviour
{
    [Header("Events:")]
    public UnityEvent onBecomeChosen = new UnityEvent();

    [Header("Values:")]
    [SerializeField]
    private float scaleMod;
    [SerializeField]
    private float witdhPartToChoose;

    private bool isChosen;
    private float position;
    private float distanceToChoose;
    private float startingScale;
    private RectTransform rectTransform;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        distanceToChoose = rectTransform.sizeDelta.x * witdhPartToChoose;
        startingScale = rectTransform.localScale.x;
    }

    private void Update()
    {
        bool checkForChoose = Mathf.Abs(position) <= distanceToChoose;

        if(!isChosen && checkForChoose)
        {
            isChosen = true;
            onBecomeChosen.Invoke();
        }

        if (isChosen)
        {
            // With distance 50 and offset 25 the scale is startingScale plus half of scaleMod; at
            // zero offset it gains all of scaleMod.
            rectTransform.localScale = Vector3.one * (startingScale + scaleMod * (1f - Mathf.Abs(position / distanceToChoose)));
        }
        else
        {
            rectTransform.localScale = Vector3.one * startingScale;
        }

        if(isChosen && !checkForChoose)
        {
            isChosen = false;
        }
    }

    public void SetPosition(float contentPosition)
    {
        position = contentPosition + rectTransform.anchoredPosition.x;
    }
}
