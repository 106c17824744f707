/*
 * Holds a user's login ID, auth sequence, nick name and image URL as four plain get/set string
 * properties.
 */
namespace JalvalioEx.User
{
    public class BaseUser
    {
        /// <summary>
        /// Each field stays null until its property is set, and setters store any value unchanged,
        /// including null or empty.
        /// </summary>
        private string mLoginID;
        private string mAuthSeq;
        private string mNickName;
        private string mImgUrl;

        public string LoginID
        {
            set { mLoginID = value; }
            get { return mLoginID; }
        }

        public string AuthSeq
        {
            set { mAuthSeq = value; }
            get { return mAuthSeq; }
        }

        public string NickName
        {
            set { mNickName = value; }
            get { return mNickName; }
        }

        public string ImgUrl
        {
            set { mImgUrl = value; }
            get { return mImgUrl; }
        }


    }
}
