/*
 * Shows keyword tooltips: ShowPanel moves the grid and fills one item per heading with its text,
 * and HidePanel turns every item and the grid off; isshow makes each call act only after the other
 * has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardKeyPanel : MonoBehaviour
{
    private static CardKeyPanel instance;
    public GameObject Grid;
    public List<KeyWordsItem> Items;
    /// <summary>
    /// Starts true so the HidePanel call in Start actually hides the items.
    /// </summary>
    private bool isshow = true;
    private void Awake()
    {
        instance = this;
    }
    public static CardKeyPanel getInstance()
    {
        return instance;
    }
    // Use this for initialization
    void Start()
    {
        HidePanel();
    }
    public void ShowPanel(string[] Head, string[] Text, Vector3 v3)
    {
        this.Grid.transform.localPosition = v3;
        // Text and Items need at least as many entries as Head; a null or empty Head only moves
        // the grid.
        if (Head != null && Head.Length > 0 && !isshow)
        {
            this.Grid.SetActive(true);
            for (int i = 0; i < Head.Length; i++)
            {
                this.Items[i].gameObject.SetActive(true);

                this.Items[i].Show(Head[i], Text[i], string.Empty);
            }
            isshow = true;
        }
    }
    public void HidePanel()
    {
        if (isshow)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                this.Items[i].gameObject.SetActive(false);
            }
            Grid.SetActive(false);
            isshow = false;
        }
    }
}
