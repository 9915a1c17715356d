/*
 * Filters product covers as the user types by applying each new input text to every cover
 * registered with ProductManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProductSearch : MonoBehaviour
{
    [SerializeField]
    InputField input;

    // Use this for initialization
    void Start () {
	    // Falls back to an InputField on the same object.
	    if(input == null)
        {
            input = GetComponent<InputField>();
        }
        if(input != null)
        {
            input.onValueChanged.AddListener(OnValueChangedHandler);
        }else
        {
            Debug.LogWarning("ProductSearch : input is null!!!");
        }
	}
    
    
    private void OnValueChangedHandler(string val)
    {
        var type = ProductCover.FilterType.ShowAll;
        // Null or empty text shows every cover; any other text shows only covers whose name
        // contains it.
        if (!string.IsNullOrEmpty(val))
        {
            type = ProductCover.FilterType.Query;
        }
        foreach (var cover in ProductManager.Instance.ProductCovers)
        {
            cover.Filter(type, val);
        }
    }

    // Update is called once per frame
    void Update ()
    {
	}
}
