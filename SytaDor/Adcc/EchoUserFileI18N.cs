namespace SytaDor.Adcc
{
    /// <summary>
    /// The file contains I18N list of echo users
    /// </summary>
    public class EchoUserFileI18N : INtiNetMsgElement
    {
        /// <summary>
        /// MAGIC_NUMBER and FILE_VERSION are not used by any code shown here.
        /// </summary>
        public const int MAGIC_NUMBER = 0xCAF001;
        public const int FILE_VERSION = 1;

        public EchoUserListI18N EchoUserList = new EchoUserListI18N();

        /// <summary>
        /// The version of decoded file, if 0, then not decoded
        /// </summary>
        public int DecodedFileVersion { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public EchoUserFileI18N()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public EchoUserFileI18N(EchoUserFileI18N copyFile)
        {
            // Deep copy: each user is cloned, so changes to the copy do not reach the source list.
            DecodedFileVersion = copyFile.DecodedFileVersion;
            foreach (EchoUserI18N user in copyFile.EchoUserList)
            {
                EchoUserI18N copyUser = new EchoUserI18N(user);
                EchoUserList.AddLast(copyUser);
            }
        }

        /// <summary>
        /// The constructor for convert legacy file to I18N
        /// </summary>
        public EchoUserFileI18N(EchoUserFileLegacy legacyFile)
        {
            // Marks the result with version 2, which differs from FILE_VERSION.
            DecodedFileVersion = 2;
            foreach (EchoUserLegacy userLegacy in legacyFile.EchoUserList)
            {
                EchoUserI18N userI18N = new EchoUserI18N(userLegacy);
                EchoUserList.AddLast(userI18N);
            }
        }

        public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
