/*
 * Builds a horizontal carousel of skin images inside a ScrollRect and snaps it to the nearest
 * image once a free scroll slows. Start sizes the content, places one image per skin with the
 * sprite its earth or meteor unlock flag selects, and records each image's x. Update finds the
 * closest image, drives the ScrollRect velocity toward it while snapping, and passes the content
 * offset to every child's SnapScrollElement, so every child of content must carry one. A drag
 * cancels snapping, which resumes after the drag once the speed is under the threshold.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class SnapScroll : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    [Header("Values:")]
    [SerializeField]
    private float snapSpeed;
    [SerializeField]
    private float snapTreshold;
    [SerializeField]
    private float elementSeparation;
    [SerializeField]
    private float sideBorderWidth;
    [SerializeField]
    private bool earth;

    [Header("References:")]
    [SerializeField]
    private Image elementPrefab;
    [SerializeField]
    private SkinList skinList;

    private List<float> elementPositions = new List<float>();
    private List<Image> elements = new List<Image>();

    public int startingElementIndex;
    public int closestElementIndex;

    private float elementWidth;

    private ScrollRect scrollRect;
    private RectTransform content;

    private bool isDragged;
    private bool isSnapping;

    private void Start()
    {
        elementWidth = elementPrefab.rectTransform.sizeDelta.x;

        scrollRect = GetComponent<ScrollRect>();
        content = scrollRect.content;

        // Element widths and gaps plus a border on each side, e.g. 3 skins of width 100, gap 20
        // and border 50 give 3*120 - 20 + 100 = 440.
        float contentWidth = skinList.skins.Count * (elementWidth + elementSeparation) - elementSeparation + 2f * sideBorderWidth;
        content.sizeDelta = Vector2.right * contentWidth;

        // Positions are measured from the content's centre: with those numbers the first element
        // sits at 50 + 50 - 220 = -120, and the next ones at 0 and 120.
        float position = sideBorderWidth + elementWidth / 2f - contentWidth / 2f;

        for(int i = 0; i < skinList.skins.Count; i++)
        {
            Sprite newSprite;
            if (earth)
                newSprite = SaveSystem.saveSystem.gameData.unlockedEarthSkins[i] ? skinList.skins[i].unlockedSprite : skinList.skins[i].lockedSprite;
            else
                newSprite = SaveSystem.saveSystem.gameData.unlockedMeteorSkins[i] ? skinList.skins[i].unlockedSprite : skinList.skins[i].lockedSprite;

            elements.Add(PlaceElement(position, newSprite));
            elementPositions.Add(position);
            position += elementWidth + elementSeparation;
        }

        // Shifting content by the negative of an element's position brings that element to x zero;
        // startingElementIndex must be below the skin count.
        content.anchoredPosition = Vector2.left * elementPositions[startingElementIndex];
    }

    private Image PlaceElement(float position, Sprite sprite)
    {
        Image newElement = Instantiate(elementPrefab, content);
        newElement.sprite = sprite;

        newElement.rectTransform.anchoredPosition = Vector2.right * position;

        return newElement;
    }

    private void Update()
    {
        closestElementIndex = GetClosestElementIndex();

        if(!isDragged && !isSnapping)
        {
            if(Mathf.Abs(scrollRect.velocity.x) <= snapTreshold)
            {
                isSnapping = true;
            }
        }

        if(isSnapping)
        {
            float contentPosition = -content.anchoredPosition.x;
            // Velocity is proportional to the remaining distance, so the content slows as it nears
            // the target.
            float snapVelocity = (elementPositions[closestElementIndex] - contentPosition) * snapSpeed;

            scrollRect.velocity = -Vector2.right * snapVelocity;
        }

        for (int i = 0; i < content.childCount; i++)
        {
            content.GetChild(i).GetComponent<SnapScrollElement>().SetPosition(content.anchoredPosition.x);
        }
    }

    private int GetClosestElementIndex()
    {
        // An element is closest when it lies within half a spacing of the content centre; with
        // spacing 120 and an anchored x of -50 the window is -10 to 110, which holds element 1 at
        // 0.
        float halfOfOffset = (elementWidth + elementSeparation) / 2f;

        float contentPos = -content.anchoredPosition.x;
        float borderLeft = contentPos - halfOfOffset;
        float borderRight = contentPos + halfOfOffset;

        for(int i = 0; i < skinList.skins.Count; i++)
        {
            if(elementPositions[i] >= borderLeft && elementPositions[i] <= borderRight)
            {
                return i;
            }
        }

        // Past either end no element is in the window, so the last or first index is returned.
        if(borderRight > elementPositions[elementPositions.Count-1])
        {
            return elementPositions.Count - 1;
        }
        return 0;
    }

    public void OnBeginDrag(PointerEventData data)
    {
        isDragged = true;
        isSnapping = false;
    }

    public void OnEndDrag(PointerEventData data)
    {
        isDragged = false;
    }

    public void UpdateImages()
    {
        for(int i = 0; i < elements.Count; i++)
        {
            Sprite newSprite;
            if (earth)
                newSprite = SaveSystem.saveSystem.gameData.unlockedEarthSkins[i] ? skinList.skins[i].unlockedSprite : skinList.skins[i].lockedSprite;
            else
                newSprite = SaveSystem.saveSystem.gameData.unlockedMeteorSkins[i] ? skinList.skins[i].unlockedSprite : skinList.skins[i].lockedSprite;

            elements[i].sprite = newSprite;
        }
    }
}
