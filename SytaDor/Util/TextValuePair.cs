namespace SytaDor.Util
{
  /// <summary>
  /// This class represents a pair of values that are related to
  /// each other.  It is especially useful for GUI binding where
  /// a binding to an inappropriate ID or when the string appended
  /// to the object should be more descriptive than the object ID.
  /// </summary>
  public class TextValuePair
  {
    /// <summary>
    /// Gets the Text value.
    /// </summary>
    public string Text
    {
      get { return this.m_text; }
    }

    /// <summary>
    /// Gets the Value
    /// </summary>
    public Tuuid Value
    {
      get { return this.m_value; }
    }

    /// <summary>
    /// Variable containing the Text
    /// </summary>
    private string m_text;
    
    /// <summary>
    /// Variable containing the value
    /// </summary>
    private Tuuid m_value;

    /// <summary>
    /// Constructor for the Text Value Pair
    /// </summary>
    /// <param name="text">The text</param>
    /// <param name="value">The identifier</param>
    public TextValuePair(string text, Tuuid value)
    {
      this.m_text = text;
      this.m_value = value;
    }

    /// <summary>
    /// Pass the ToString() call to the text object.
    /// </summary>
    /// <returns>The Text value as a string</returns>
    public override string ToString()
    {
      // A null text throws NullReferenceException here.
      return this.m_text.ToString();
    }
  }
}
