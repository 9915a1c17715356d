using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers itself in ProductManager's cover list from Start until OnDestroy and shows or hides
/// its object for a filter; a hidden cover stays in the list.
/// </summary>
public class ProductCover : MonoBehaviour
{
    public int Id;
    [SerializeField]
    private Text NameText;
    public string Name { get { return NameText.text; } }

    public enum FilterType
    {
        ShowAll,Query
    }

    public void Filter(FilterType type,string value)
    {
        switch (type)
        {
            case FilterType.ShowAll:
                gameObject.SetActive(true);
                break;
            case FilterType.Query:
                // Contains is case-sensitive and ordinal, so "Car" matches "Race Car" but not
                // "car".
                gameObject.SetActive(Name.Contains(value));
                break;
            default:
                break;
        }
    }
    
    void Start()
    {
        ProductManager.Instance.ProductCovers.Add(this);
    }

    void OnDestroy()
    {
        ProductManager.Instance.ProductCovers.Remove(this);
    }
    // Update is called once per frame
    void Update ()
    {
	}
}
