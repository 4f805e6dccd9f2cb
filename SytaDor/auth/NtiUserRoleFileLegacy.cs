/*
 * Message element holding a linked list of legacy user roles, a file version set to 1 and a
 * modification stamp stored as a 64-bit integer set to 0.
 */
using System;
using System.Collections.Generic;

namespace SytaDor.auth
{
    public class NtiUserRoleFileLegacy : INtiNetMsgElement
    {
        public int FileVersion { get; set; }
        public Int64 ModifiedDate { get; set; }
        public LinkedList<NtiUserRoleLegacy> UserRoles = new LinkedList<NtiUserRoleLegacy>();

        public NtiUserRoleFileLegacy()
        {
            FileVersion = 1;
            ModifiedDate = 0;
        }

        public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
