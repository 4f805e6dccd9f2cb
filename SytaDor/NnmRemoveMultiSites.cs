/*
 * Network message with opcode 179 that carries the ids of sites to remove; Accept hands it to the
 * visitor's Visit overload.
 */
using System.Collections.Generic;
using Trident;

namespace SytaDor
{
    public class NnmRemoveMultiSites: NtiNetMsg
    {
		public const int OP_CODE = 179;

        public List<Tuuid> removeSites = new List<Tuuid>();

		public override int OpCode
		{
			get
			{
				return OP_CODE;
			}
		}

		public override void Accept(INtiNetMsgElementVisitor visitor)
		{
			visitor.Visit(this);
		}
    }
}
