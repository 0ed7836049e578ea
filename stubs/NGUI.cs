// Stand-in for the NGUI widgets the scripts use: a label's text, and a grid that lays its children out.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 80;
    public bool repositionNow;

    void Update()
    {
        if (repositionNow) { repositionNow = false; Reposition(); }
    }

    /// <summary>Lays the children out in one column, top to bottom.</summary>
    public void Reposition()
    {
        for (int i = 0; i < transform.children.Count; i++)
            transform.GetChild(i).localPosition = new Vector3(0, -i * cellHeight, 0);
    }
}
