/*
 * Message with opcode 0x7b returning a role with a version number of 1; the role defaults to
 * Monitor, so an unfilled response carries Monitor.
 */
using System;

namespace SytaDor.auth
{
    public class NnmSignedUserRoleResp : NtiNetMsg
    {
        public const int OP_CODE = 0x7b;
        public const int MAGIC_NUMBER = 255;

        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(INtiNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public int Version = 1;
        public UserRole.UserRolesEnum AccessUserRole = UserRole.UserRolesEnum.Monitor;

        public NnmSignedUserRoleResp() { }
    }
}
