/*
 * Each context supplies its title, its id list, an alias and a type name for each id, and its
 * ContextIdType; AddEntryList and RemoveEntryList return a bool with an out error string.
 */
using System.Collections.Generic;

namespace GalroNex.UserReg.Restrict.Contexts {
  public enum ContextIdType { Site, Group, Su}

  public interface IContext {

    /* Public interface needed to generalize dialog implementation */  
    string TitleText { get; }
    List<int> IdList();
    string GetIdAlias(int id);
    ContextIdType GetRecordType();
    string GetTypeName(int id);
    bool AddEntryList(List<int> entries, out string errorString);
    bool RemoveEntryList(List<int> entries, out string errorString);
  }
}
