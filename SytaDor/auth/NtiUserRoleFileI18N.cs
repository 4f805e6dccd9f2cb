/*
 * Message element holding a linked list of I18N user roles and a file version field that starts at
 * FILE_VERSION, 2, on every new instance.
 */
using System.Collections.Generic;

namespace SytaDor.auth
{
    public class NtiUserRoleFileI18N : INtiNetMsgElement
    {
        public const int MAGIC_NUMBER = 11337950;
        public const int FILE_VERSION = 2;

        public int DecodedFileVersion = NtiUserRoleFileI18N.FILE_VERSION;
        public LinkedList<NtiUserRoleI18N> UserRoles = new LinkedList<NtiUserRoleI18N>();

        public NtiUserRoleFileI18N()
        {
        }

        public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
