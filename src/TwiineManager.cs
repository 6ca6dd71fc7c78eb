using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Data;
using DG.Tweening;
using fentaNor;
using UnityEngine;
using UnityEngine.UI;
using V2Load;

/// <summary>
/// Twiine, the characters' SNS on the home screen: the posts of mst_twi_post whose time has come
/// (the server's time, or DebugTime with usedebugTime), newest first, with their like counts
/// (twiListAPI) and the player's likes (playerAPI "twi", twiLikeAPI); a post's detail with its replies;
/// a character's profile (mst_twi_chara). Posts above the PlayerPrefs "twi_lastpostid" are new until
/// the timeline is opened.
/// </summary>
public class TwiineManager : SingletonMonoBehaviour<TwiineManager>
{
    public bool usedebugTime;
    public DateTime DebugTime;
    /// <summary>
    /// Set when the read posts were forgotten (TwiineDebug): the next opening counts them again.
    /// </summary>
    public bool cleared;
    /// <summary>
    /// Set when the debug settings change: the next opening reads the posts again.
    /// </summary>
    public bool inDebug;
    /// <summary>
    /// The posts (not replies) that the player has not seen yet.
    /// </summary>
    public int NewTwinneCount;

    [SerializeField] private GameObject TwiineWindow;
    /// <summary>
    /// The timeline: a row a post (see PostRow) and its buttons' group "Buttons".
    /// </summary>
    [SerializeField] private GameObject PostList;
    /// <summary>
    /// A post's detail: Name, Content, LikeCount, Replies, the like button Like, and the group "Buttons".
    /// </summary>
    [SerializeField] private GameObject Detail;
    /// <summary>
    /// A character's profile: Name, AccountID, Comment, Birthday, Place, Follow, Followed, and the images
    /// Header and Icon.
    /// </summary>
    [SerializeField] private GameObject Profile;
    /// <summary>
    /// A timeline row: its children Name, AccountID, Time, Content, LikeCount and the like button Like.
    /// Rows are named "Post" + the post id, their like buttons "Like" + the post id.
    /// </summary>
    [SerializeField] private GameObject PostRow;
    [SerializeField] private ProfileBackButton ProfileSwitcher;
    [SerializeField] private ProfileAnimation ProfileAnimator;

    private List<MST_Twi_Post_Data> posts = new List<MST_Twi_Post_Data>();
    private readonly List<GameObject> rows = new List<GameObject>();
    private readonly List<Button> likeButtons = new List<Button>();
    private int detailPostID;

    /// <summary>
    /// Reads the posts open now, the player's likes and the like counts, and counts the new posts.
    /// </summary>
    public IEnumerator SetUpTwiine()
    {
        TotalDataManager TDM = TotalDataManager.Instance;
        yield return StartCoroutine(TDM.CallAPI.CallPlayerAPI("twi"));
        DateTime now = usedebugTime ? DebugTime : ToParseDate.ParseDate(TDM.TakeData.Take("PlayerBasicInfo", "NowTime"));
        posts = (TDM.Table_Twi_Post.AllData ?? new List<MST_Twi_Post_Data>())
            .Where(p => p.status_code == 1 && ToParseDate.ParseDate(p.post_time) <= now)
            .OrderByDescending(p => ToParseDate.ParseDate(p.post_time)).ThenByDescending(p => p.row_id).ToList();
        int lastRead = PlayerPrefs.GetInt("twi_lastpostid", 0);
        NewTwinneCount = posts.Count(p => p.parent_post_id == 0 && p.row_id > lastRead);
        cleared = false;
        inDebug = false;
        if (posts.Count > 0)
        {
            yield return StartCoroutine(TDM.CallAPI.CallTwiListAPI(posts.Select(p => p.row_id).ToList()));
        }
    }

    /// <summary>
    /// Opens the timeline; its posts count as read from now on.
    /// </summary>
    public void Open()
    {
        StartCoroutine(OpenCo());
    }

    private IEnumerator OpenCo()
    {
        if (inDebug || cleared)
        {
            yield return StartCoroutine(SetUpTwiine());
        }
        TwiineWindow.SetActive(true);
        Detail.SetActive(false);
        Profile.SetActive(false);
        PostList.SetActive(true);
        ShowList();
        if (posts.Count > 0)
        {
            PlayerPrefs.SetInt("twi_lastpostid", Math.Max(PlayerPrefs.GetInt("twi_lastpostid", 0), posts.Max(p => p.row_id)));
        }
        NewTwinneCount = 0;
        FadeInListButtons();
    }

    public void Close()
    {
        TwiineWindow.SetActive(false);
    }

    /// <summary>
    /// Likes the post, or takes the like back if the player likes it already; then the counts are read again.
    /// </summary>
    public void Like(int postID)
    {
        StartCoroutine(LikeCo(postID));
    }

    private IEnumerator LikeCo(int postID)
    {
        TotalDataManager TDM = TotalDataManager.Instance;
        bool liked = TDM.playerdatamanager.LikedPostIDGroup.Contains(postID);
        var postIDs = new List<int> { postID };
        yield return StartCoroutine(TDM.CallAPI.CallTwiLikeAPI(liked ? new List<int>() : postIDs, liked ? postIDs : new List<int>()));
        yield return StartCoroutine(TDM.CallAPI.CallTwiListAPI(posts.Select(p => p.row_id).ToList()));
        ShowList();
        if (Detail.activeSelf)
        {
            ShowDetail(detailPostID);
        }
    }

    /// <summary>
    /// Shows a post with its replies.
    /// </summary>
    public void ShowDetail(int postID)
    {
        MST_Twi_Post_Data post = posts.FirstOrDefault(p => p.row_id == postID);
        if (post == null)
        {
            return;
        }
        detailPostID = postID;
        TextOf(Detail, "Name").text = AccountName(post.character_id);
        TextOf(Detail, "Content").text = post.post_content;
        TextOf(Detail, "LikeCount").text = LikedCount(postID).ToString();
        TextOf(Detail, "Replies").text = string.Join("\n", posts.Where(p => p.parent_post_id == postID).OrderBy(p => p.row_id)
            .Select(p => AccountName(p.character_id) + ": " + p.post_content));
        Button like = Detail.transform.Find("Like").GetComponent<Button>();
        like.onClick.RemoveAllListeners();
        like.onClick.AddListener(() => Like(postID));
        PostList.SetActive(false);
        Detail.SetActive(true);
        FadeInDetailButtons();
    }

    /// <summary>
    /// Shows the profile of the character (a mst_twi_chara row).
    /// </summary>
    public void ShowProfile(int charaID)
    {
        MST_Twi_Chara_Data chara = (TotalDataManager.Instance.Table_Twi_Chara.AllData ?? new List<MST_Twi_Chara_Data>()).FirstOrDefault(c => c.row_id == charaID);
        if (chara == null)
        {
            return;
        }
        TextOf(Profile, "Name").text = chara.account_name;
        TextOf(Profile, "AccountID").text = chara.account_id;
        TextOf(Profile, "Comment").text = chara.profile;
        TextOf(Profile, "Birthday").text = chara.account_birthday;
        TextOf(Profile, "Place").text = chara.account_address;
        TextOf(Profile, "Follow").text = chara.follow_count.ToString();
        TextOf(Profile, "Followed").text = chara.followed_count.ToString();
        Image header = Profile.transform.Find("Header").GetComponent<Image>();
        Image icon = Profile.transform.Find("Icon").GetComponent<Image>();
        V2ResourceManager.Instance.GetSprite(chara.header_filename, sprite => header.sprite = sprite);
        V2ResourceManager.Instance.GetSprite(chara.icon_filename, sprite => icon.sprite = sprite);
        ProfileSwitcher.MoveToProfile(PostList.activeSelf);
        ProfileAnimator.FadeInProfile();
    }

    /// <summary>
    /// Shows the profile of the character whose account id (e.g. "@chara1") a post names.
    /// </summary>
    public void ShowProfileByAccountID(string id)
    {
        MST_Twi_Chara_Data chara = (TotalDataManager.Instance.Table_Twi_Chara.AllData ?? new List<MST_Twi_Chara_Data>()).FirstOrDefault(c => c.account_id == id);
        if (chara != null)
        {
            ShowProfile(chara.row_id);
        }
    }

    public void FadeInListButtons()
    {
        FadeIn(PostList);
    }

    public void FadeInDetailButtons()
    {
        FadeIn(Detail);
    }

    private static Text TextOf(GameObject panel, string name)
    {
        return panel.transform.Find(name).GetComponent<Text>();
    }

    private void FadeIn(GameObject panel)
    {
        CanvasGroup group = panel.transform.Find("Buttons").GetComponent<CanvasGroup>();
        DOTween.Kill(group);
        group.alpha = 0;
        group.DOFade(1, 0.3f);
    }

    private void ShowList()
    {
        var top = posts.Where(p => p.parent_post_id == 0).ToList();
        for (int i = 0; i < top.Count; i++)
        {
            if (i >= rows.Count)
            {
                rows.Add(i == 0 ? PostRow : Instantiate(PostRow, PostRow.transform.parent));
                likeButtons.Add(rows[i].transform.Find("Like").GetComponent<Button>());
            }
            GameObject row = rows[i];
            MST_Twi_Post_Data post = top[i];
            int postID = post.row_id;
            row.name = "Post" + postID;
            row.SetActive(true);
            row.transform.Find("Name").GetComponent<Text>().text = AccountName(post.character_id);
            row.transform.Find("AccountID").GetComponent<Text>().text = AccountID(post.character_id);
            row.transform.Find("Time").GetComponent<Text>().text = post.post_time;
            row.transform.Find("Content").GetComponent<Text>().text = post.post_content;
            row.transform.Find("LikeCount").GetComponent<Text>().text = LikedCount(postID).ToString();
            Button likeButton = likeButtons[i];
            likeButton.name = "Like" + postID;
            likeButton.onClick.RemoveAllListeners();
            likeButton.onClick.AddListener(() => Like(postID));
            Button rowButton = row.GetComponent<Button>();
            rowButton.onClick.RemoveAllListeners();
            rowButton.onClick.AddListener(() => ShowDetail(postID));
        }
        for (int i = top.Count; i < rows.Count; i++)
        {
            rows[i].SetActive(false);
        }
    }

    private static int LikedCount(int postID)
    {
        TwiPostData data;
        return TwiineDataManager.Instance.TwiPosts.TryGetValue(postID, out data) ? data.GetLikedCount() : 0;
    }

    private static string AccountName(int charaID)
    {
        var chara = TotalDataManager.Instance.Table_Twi_Chara.AllData?.FirstOrDefault(c => c.row_id == charaID);
        return chara == null ? string.Empty : chara.account_name;
    }

    private static string AccountID(int charaID)
    {
        var chara = TotalDataManager.Instance.Table_Twi_Chara.AllData?.FirstOrDefault(c => c.row_id == charaID);
        return chara == null ? string.Empty : chara.account_id;
    }
}
