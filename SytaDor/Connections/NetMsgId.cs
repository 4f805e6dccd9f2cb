namespace SytaDor.Connections
{
    /// <summary>
    /// Message ids (op codes) of received messages, for switching on NtiNetMsg.OpCode.
    /// </summary>
    public enum NetMsgId
    {
        CFM_ping = NnmPing.OP_CODE
    }
}
