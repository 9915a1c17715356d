/*
 * One list of ProductCover objects that the whole process shares through Instance.
 */
using System.Collections.Generic;

public class ProductManager
{
    public static readonly ProductManager Instance = new ProductManager();

    public List<ProductCover> ProductCovers = new List<ProductCover>();
}
