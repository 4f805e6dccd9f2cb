namespace GalroNex.MultiSite {
  /// <summary>
  /// Device type of a multi-site entry; Unknown covers any other device.
  /// </summary>
  public enum MultiSiteEntryDeviceType {
      Drariza,
      Xrt,
      Unknown
    }

  /* Enumeration that identifies the MultiSite DataGridView columns */
  public enum NtiMultiSiteColumn {
    NetworkId,
    SiteId,
    Alias,
    GlobalIp,
    GlobalPort,
    Notes
  }

}
