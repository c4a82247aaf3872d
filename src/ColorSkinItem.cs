/*
 * Shows the basic skin with a pair of colors from Values.Instance.Colors: each even index holds
 * the fill color and the index after it holds the outline color. The next and previous buttons
 * step through these pairs with wraparound and store the chosen even index in
 * GameManager.Instance.SelectedColorIndex. When this item is the selected one, each step also
 * raises the item selection event again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ColorSkinItem : SkinItem {
    /// <summary>
    /// Index of the fill color; the outline uses the one after it. It is set from the saved choice
    /// only when the item starts selected, and otherwise starts at 0.
    /// </summary>
    private int currentColorIndex;
    private int colorLength;
    public Button nextButton, prevButton;

    void Start()
    {
        Opened = true;
        colorLength = Values.Instance.Colors.Length;

        if (selected)
        {
            SelectItem();
            currentColorIndex = GameManager.Instance.SelectedColorIndex;
        }
        else
        {
            DeselectItem();
        }

        itemImage.sprite = GameManager.Instance.SkinStore.Skins[skinIndex].skinSprite;
        itemImage.color = Values.Instance.Colors[currentColorIndex];
        itemOutlineImage.color = Values.Instance.Colors[currentColorIndex + 1];
        itemName.text = "Basic";

        nextButton.onClick.AddListener(() =>
        {
            // Steps by two to the next pair; with 6 colors, index 4 becomes 6 and wraps to 0.
            currentColorIndex += 2;

            if (currentColorIndex >= colorLength)
            {
                currentColorIndex = 0;
            }

            itemImage.color = Values.Instance.Colors[currentColorIndex];
            itemOutlineImage.color = Values.Instance.Colors[currentColorIndex + 1];
            GameManager.Instance.SelectedColorIndex = currentColorIndex;

            if(selected){
                FireItemSelectEvent();
            }
            });

        prevButton.onClick.AddListener(() =>
            {
                // With 6 colors, index 0 becomes -2 and wraps to 4, the last pair.
                currentColorIndex -= 2;

                if (currentColorIndex < 0)
                {
                    currentColorIndex = colorLength - 2;
                }

                itemImage.color = Values.Instance.Colors[currentColorIndex];
                itemOutlineImage.color = Values.Instance.Colors[currentColorIndex + 1];
                GameManager.Instance.SelectedColorIndex = currentColorIndex;

                if(selected){
                    FireItemSelectEvent();
                }
            });
    }
}
