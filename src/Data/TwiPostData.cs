/*
 * Holds one post's ID, its like count and whether it is liked, read and written only through get
 * and set methods.
 */
using fentaNor;

namespace Data
{
    public class TwiPostData
    {

        int PostID;
        int LikedCount;
        bool LikeFlag;

        /// <summary>
        /// Refresh runs first and zeroes the ID, so the argument is assigned after it; with no
        /// argument the ID is -1, not 0.
        /// </summary>
        public TwiPostData(int postID = -1)
        {
            Refresh();
            PostID = postID;

        }

        public void Refresh()
        {
            PostID = 0;
            LikedCount = 0;
            LikeFlag = false;
        }

        public void SetPostID(int inPostID)
        {
            this.PostID = inPostID;
        }
        public int GetPostID()
        {
            return PostID;
        }

        public void SetLikedCount(int inLikedCount)
        {
            this.LikedCount = inLikedCount;
        }
        public int GetLikedCount()
        {
            return LikedCount;
        }

        public void SetLikeFlag(bool inLikeFlag)
        {
            this.LikeFlag = inLikeFlag;
        }
        public bool GetLikeFlag()
        {
            return LikeFlag;
        }
    }
}
