/// <summary>
/// Holds only a product's id string, with no behaviour of its own.
/// </summary>
public class NOOSIAPProduct {
  public string productId;
}
