namespace SytaDor
{
  using System;

  /// <summary>
  /// A derived class for the Site All Call Group object.
  /// </summary>
  public class NtiSiteAllCallGroup : NtiGroup
  {
    /// <summary>
    /// Integer constant specifying the NTI Record Type.
    /// </summary>
    public const int RECORD_TYPE = 10;

    /// <summary>
    /// Integer constant specifying the well-known constant Site All Call ID.
    /// </summary>
    public const int SITE_ALL_CALL_ID = 16777215;

      /// <summary>
      /// A method that returns the RECORD TYPE.
      /// </summary>
      /// <returns>Returns an integer of the record type.</returns>
      public override int GetRecordType()
      {
          // The base's GetRecordType is overridden so that this group reports record type 10
          // instead of the plain group type.
          return RECORD_TYPE;
      }
  }
}
