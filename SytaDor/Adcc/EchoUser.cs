namespace SytaDor.Adcc
{
    using System.Collections.Generic;

    /// <summary>
    /// This class contains the echo (XRT client) user credentials and talkpath permissions that
    /// the legacy and I18N users share. The two differ only in how the strings are encoded.
    /// </summary>
    public abstract class EchoUser : INtiNetMsgElement
    {
        /// <summary>
        /// User id, sent as 24 bits.
        /// </summary>
        public int Id { get; set; }

        public string Username { get; set; }

        public string UserPassword { get; set; }

        /// <summary>
        /// Maximum number of talkpaths the user may hold at once, sent as 24 bits.
        /// </summary>
        public int MaxTalkpaths { get; set; }

        /// <summary>
        /// Feature authorization bit mask (site kill, scanning), sent as one byte.
        /// </summary>
        public int FeatureAuthFlags { get; set; }

        /// <summary>
        /// Ids of the groups the user may talk to.
        /// </summary>
        public List<int> GroupTalkpaths { get; set; }

        /// <summary>
        /// Ids of the units the user may make private calls to.
        /// </summary>
        public List<int> PrivateTalkpaths { get; set; }

        /// <summary>
        /// Default constructor: an empty user with no talkpaths.
        /// </summary>
        protected EchoUser()
        {
            Username = string.Empty;
            UserPassword = string.Empty;
            GroupTalkpaths = new List<int>();
            PrivateTalkpaths = new List<int>();
        }

        /// <summary>
        /// Copy constructor: copies every field of the given user; the talkpath lists are copied,
        /// not shared.
        /// </summary>
        /// <param name="copyUser">User instance to be copied</param>
        protected EchoUser(EchoUser copyUser)
        {
            Id = copyUser.Id;
            Username = copyUser.Username;
            UserPassword = copyUser.UserPassword;
            MaxTalkpaths = copyUser.MaxTalkpaths;
            FeatureAuthFlags = copyUser.FeatureAuthFlags;
            GroupTalkpaths = new List<int>(copyUser.GroupTalkpaths);
            PrivateTalkpaths = new List<int>(copyUser.PrivateTalkpaths);
        }

        public abstract void Accept(INtiNetMsgElementVisitor visitor);
    }
}
