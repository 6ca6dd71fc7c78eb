/*
 * Loads, caches and releases sprites, audio and other assets packed as asset bundles, and
 * downloads text tables and version files into a local cache directory. GetSprite and GetObject
 * look in a permanent and a per-scene dictionary, use loadingfiles so that one name is never
 * loaded twice at once, and fall back to LoadFromAssetBundle, which opens the cached bundle file
 * or fetches it through DownloadFile and the Download coroutine. Download writes results to the
 * cache path, retries stalls and errors, and records names that answered 404 in failDownloadName
 * so later requests for them fail at once. A version flow (CheckAppVersionAndFileVersion or
 * CheckResourcesVersion, then LoadAssetBundleList and CheckAssetBundleListCor) fills
 * download_parse_list, which StartBigDownload drains one file per chain while driving the progress
 * bars. Nearly all work runs in coroutines and callbacks, so results arrive in callbacks and a
 * return value is often null or empty even when loading succeeds later.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;
using System.Security.Cryptography;
using V2Data;
using Data;
using Network;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace V2Load
{
    /// <summary>
    /// Uses MonoBehaviour.StartCoroutine for all asynchronous work, so the caches, queues and
    /// counters below are instance state shared by every caller and every running coroutine.
    /// </summary>
    public class V2ResourceManager : fentaNor.SingletonMonoBehaviour<V2ResourceManager>
    {
        /// <summary>
        /// Reset to 0 by each DownloadFile call and raised by each stall timeout in Download; the
        /// first timeout retries at once, later ones wait a random 0.11 to 0.45 seconds first.
        /// Because it is shared, a new DownloadFile call anywhere resets the count for downloads
        /// already running.
        /// </summary>
        int errorCount = 0; // エラー時連続ダウンロード対策
        [SerializeField]
        GameObject LoadWindow, DontTouchCurtain;
        [SerializeField]
        Image total_bar;
        [SerializeField]
        Image single_bar;
        [SerializeField]
        Text total_bar_text;
        [SerializeField]
        Text single_bar_text;
        /// <summary>
        /// Set by the version checks to the resource version read from the version file when it is
        /// higher than the stored one; it becomes the first '#' field of the downloaded-files list
        /// and is compared there by CheckIfAlreadyDownload.
        /// </summary>
        public int download_new_version = 0;
        /// <summary>
        /// Sum of the size column of download_parse_list divided by 10, computed by
        /// GetDownloadFileSize; stays 0 when nothing is queued or iskosokoso is set.
        /// </summary>
        public float download_size = 0;
        /// <summary>
        /// When true, SetSingleBarValue does nothing, SetTotalBarValue keeps the fill but skips the
        /// download text, GetDownloadFileSize leaves the size at 0, and a stalled Download retries
        /// without an error window.
        /// </summary>
        public bool iskosokoso;
        /// <summary>
        /// Running total fraction for LoadAllSpritesbyList; reset to 0 per call and raised by
        /// 1/count for each sprite either loading chain finishes.
        /// </summary>
        float LoadProgress;
        float downloadProgress;
        /// <summary>
        /// Share of one file in a big download, 1 / queued file count, added to
        /// total_download_progress as each file ends.
        /// </summary>
        float single_progress;
        /// <summary>
        /// Cache file holding "version#name#name#..." for files finished during a big download, so
        /// CheckIfAlreadyDownload can drop them from the queue after a restart.
        /// </summary>
        public const string downloaded_filelist_name = "notend_download.txt";
        // The first argument of LoadAllResourcesbyList and LoadAllSpritesbyList is the index that the loading starts at.
        public static class ManageType { public const int CommonResourceManager = 0; }
        public static class BundleKey { public const int Common = 0; }
        /// <summary>
        /// Sprites kept across scenes, keyed by lower-case name as AddSpriteToDictionary stores
        /// them; UnloadSceneResources leaves them alone and only UnloadSprite removes them.
        /// </summary>
        private Dictionary<string, Sprite> PermSprite = new Dictionary<string, Sprite>();
        /// <summary>
        /// Objects kept across scenes, keyed by the exact name passed to GetObject or
        /// LoadLocalResources, with no case folding, so lookups are case-sensitive.
        /// </summary>
        private Dictionary<string, UnityEngine.Object> PermObject = new Dictionary<string, UnityEngine.Object>();
        /// <summary>
        /// Per-scene sprites, lower-case keys; UnloadSceneResources unloads their textures and
        /// replaces the dictionary.
        /// </summary>
        private Dictionary<string, Sprite> ActualSceneSprite = new Dictionary<string, Sprite>();
        /// <summary>
        /// Per-scene objects, exact-name keys; UnloadSceneResources drops the whole dictionary so
        /// Resources.UnloadUnusedAssets can reclaim them.
        /// </summary>
        private Dictionary<string, UnityEngine.Object> ActualSceneObject = new Dictionary<string, UnityEngine.Object>();
        /// <summary>
        /// Names with a bundle load in flight; GetSprite and GetObject add the name before
        /// LoadSprite or LoadObject, and those remove it after their callback. A second request for
        /// the same name waits in WaitUntilABLoadFinish and then retries, so a bundle is not opened
        /// twice at once. Only the keys matter.
        /// </summary>
        private Dictionary<string, bool> loadingfiles = new Dictionary<string, bool>();
        /// <summary>
        /// Centre pivot for sprites that LoadSprite builds from a bare texture when a bundle holds
        /// no Sprite assets.
        /// </summary>
        private readonly Vector2 image_pivot_preset = new Vector2(0.5f, 0.5f);
        [SerializeField]
        private Canvas api_load_img;
        /// <summary>
        /// Bundles whose audio clip uses the Streaming load type and so are not unloaded after
        /// loading; only those loaded in the StoryV3 scene for names without "bgm" are queued here,
        /// and UnloadAssetBundle releases them.
        /// </summary>
        List<AssetBundle> needToUnloadList = new List<AssetBundle>();
        /// <summary>
        /// Names whose download answered HTTP 404; DownloadFile and GetSprite return null for them
        /// at once without a request. Nothing in this class removes entries, so a 404 lasts for the
        /// life of the component.
        /// </summary>
        private List<string> failDownloadName = new List<string>();
        /// <summary>
        /// Asset list as name to option column (R/N/D/F), rebuilt on every LoadAssetBundleList
        /// call; duplicate names keep the first line.
        /// </summary>
        public Dictionary<string, string> bundleFilesList = new Dictionary<string, string>();
        /// <summary>
        /// Files to fetch in a big download, name to {option, suffix, version, size}; filled by
        /// CheckAssetBundleListCor, trimmed by CheckIfAlreadyDownload and drained entry by entry by
        /// StartDownloadFileTuTorial.
        /// </summary>
        public Dictionary<string, string[]> download_parse_list = new Dictionary<string, string[]>();

        /// <summary>
        /// Any non-zero Flag_Perm puts the sprite in the permanent cache. The coroutine polls
        /// wait_flag each frame until GetSprite's callback runs; when the sprite is already cached
        /// the callback runs inside GetSprite and the loop is skipped. image.sprite is only
        /// replaced on success, so a failed load keeps whatever sprite the image already had.
        /// </summary>
        public IEnumerator LoadImageToImage(string mainName, Image image, int Flag_Perm = 0) // FlagPermビットフィード
        {
            bool FlagPerm = (Flag_Perm == 0) ? false : true;

            if (image == null)
            {
                Debug.Log("<color=Red> V2ResourceManager.LoadImageToImage image NULL</color>");
                yield break;
            }

            bool wait_flag = false;
            GetSprite(mainName, (obj) =>
            {
                if (obj == null)
                {
                    Debug.Log("<color=Red> V2ResourceManager.LoadImageToImage GetObject Return NULL</color>");
                }
                else
                {
                    image.sprite = obj;
                }

                wait_flag = true;
            }, FlagPerm);

            while (!wait_flag)
            {
                yield return null;
            }

            if (null != image.sprite)
            {
                Debug.LogWarning("<color=Yellow> V2ResourceManager.LoadImageToImage GetSprite Succeed!:" + mainName + "</color>");
            }
            else
            {
                Debug.LogWarning("<color=Red> V2ResourceManager.LoadImageToImage GetSprite Failed!:" + mainName + "</color>");
            }


            yield break;
        }

        /// <summary>
        /// Loads every name into the per-scene sprite cache with no loading window and waits for
        /// End_Callback; an empty or null list calls back inside LoadAllSpritesbyList, so the wait
        /// loop never yields.
        /// </summary>
        public IEnumerator PreLoadSpriteList(List<string> FileNames) // FlagPermビットフィード
        {
            int Flag_LoadDone = 0;
            LoadAllSpritesbyList(0, FileNames, () =>
            {
                Flag_LoadDone = 1;
            }, true, false);
            while (Flag_LoadDone == 0)
            {
                yield return null;
            }
            yield break;
        }

        public IEnumerator PreLoadImageList(List<string> FileNames)
        {
            yield return StartCoroutine(PreLoadSpriteList(FileNames));
        }

        /// <summary>
        /// Builds the name as a type prefix plus CardId, with "_class_up" only when Flag_ClassUp is
        /// exactly 1; other flag values add nothing. An unsupported type logs and ends without
        /// touching the image.
        /// </summary>
        public IEnumerator RequestS3CardImageToImage(int CardId, S3CardImageType type, Image img, int Flag_ClassUp = 0) // Flag_ClassUp;0 normal 1 KH 2 Kizuna
        {
            string FileName;
            switch (type)
            {
                case S3CardImageType.card_icon: FileName = "card_icon_"; break;
                case S3CardImageType.card_icon_m: FileName = "card_icon_m_"; break;
                case S3CardImageType.card_icon_l: FileName = "card_icon_l_"; break;
                case S3CardImageType.card_cutin: FileName = "card_cutin_"; break;
                case S3CardImageType.card_sozai: FileName = "card_sozai_"; break;
                case S3CardImageType.card_illust: FileName = "card_illust_"; break;
                case S3CardImageType.card_frame: FileName = "card_frame_"; break;
                case S3CardImageType.card_frame_star: FileName = "card_frame_star_"; break;
                // Second set of type names mapped onto the same prefixes: icon_small to
                // card_icon_m_, icon_big to card_icon_l_, both illust sizes to card_illust_,
                // illust_cutin to card_cutin_.
                default:
                    {
                        switch (type)
                        {
                            case S3CardImageType.icon_small: FileName = "card_icon_m_"; break;
                            case S3CardImageType.icon_big: FileName = "card_icon_l_"; break;
                            case S3CardImageType.illust_small: FileName = "card_illust_"; break;
                            case S3CardImageType.illust_big: FileName = "card_illust_"; break;
                            case S3CardImageType.illust_cutin: FileName = "card_cutin_"; break;
                            default:
                                Debug.Log("<color=Red> V2ResourceManager.RequestS3CardImageToImage ERROR: Unsupported Type:" + type + "</color>");
                                yield break;
                        }
                        break;
                    }
            }
            // Example: card_icon_m with CardId 1203 and Flag_ClassUp 1 gives
            // "card_icon_m_1203_class_up"; with flag 0 it stays "card_icon_m_1203".
            FileName += CardId; // Card に対する固有ファイル名ゲット
            if (Flag_ClassUp == 1) // kino_henyou
            {
                FileName += "_class_up";
            }
            yield return StartCoroutine(LoadImageToImage(FileName, img, 0));
        }

        /// <summary>
        /// CardIds, imgs and Flag_ClassUps are read by the same index, so imgs and Flag_ClassUps
        /// need at least CardIds.Count entries or indexing throws. All names are loaded in one
        /// batch first, then each image is assigned from the per-scene cache.
        /// </summary>
        public IEnumerator RequestS3CardImageList(List<int> CardIds, S3CardImageType type, List<Image> imgs, List<int> Flag_ClassUps)
        {
            string FileBaseName;
            switch (type)
            {
                case S3CardImageType.card_icon: FileBaseName = "card_icon_"; break;
                case S3CardImageType.card_icon_m: FileBaseName = "card_icon_m_"; break;
                case S3CardImageType.card_icon_l: FileBaseName = "card_icon_l_"; break;
                case S3CardImageType.card_cutin: FileBaseName = "card_cutin_"; break;
                case S3CardImageType.card_sozai: FileBaseName = "card_sozai_"; break;
                case S3CardImageType.card_illust: FileBaseName = "card_illust_"; break;
                case S3CardImageType.card_frame: FileBaseName = "card_frame_"; break;
                case S3CardImageType.card_frame_star: FileBaseName = "card_frame_star_"; break;
                default:
                    {
                        switch (type)
                        {
                            case S3CardImageType.icon_small: FileBaseName = "card_icon_m_"; break;
                            case S3CardImageType.icon_big: FileBaseName = "card_icon_l_"; break;
                            case S3CardImageType.illust_small: FileBaseName = "card_illust_"; break;
                            case S3CardImageType.illust_big: FileBaseName = "card_illust_"; break;
                            case S3CardImageType.illust_cutin: FileBaseName = "card_cutin_"; break;

                            default:
                                Debug.Log("<color=Red> V2ResourceManager.RequestS3CardImageToImage ERROR: Unsupported Type:" + type + "</color>");
                                yield break;
                        }
                        break;
                    }
            }
            List<string> FileNames = new List<string>();
            FileNames.Clear();
            for (int a = 0; a < CardIds.Count; ++a)
            {
                var FileName = FileBaseName + CardIds[a]; // Card に対する固有ファイル名ゲット
                if (Flag_ClassUps[a] == 1) // kino_henyou
                {
                    FileName += "_class_up";
                }
                FileNames.Add(FileName);
            }

            // Waits for the whole batch so the per-image requests below find their sprites cached
            // instead of each starting its own bundle load.
            yield return StartCoroutine(PreLoadImageList(FileNames));

            // These coroutines are started without waiting, so this method finishes before the
            // images are assigned.
            for (int a = 0; a < CardIds.Count; ++a)
            {
                StartCoroutine(RequestS3CardImageToImage(CardIds[a], type, imgs[a], Flag_ClassUps[a]));
            }
        }

        // charaIllustImage:  MDchara ;   0->"chara000". 1520中->"chara001"..
        //  Version->0 OR 1(by suffix) ;
        public IEnumerator RequestCharaIllustImageToImage(int CharaID, Image image, int Version = 0, string ClothType = "ki", string FaceType = "main")
        {
            // The sprite name is the character's FileName, then Version when it is non-zero, then
            // "_" + ClothType + "_" + FaceType. With FileName "chara001" and the defaults this is
            // "chara001_ki_main"; with Version 1 it is "chara0011_ki_main". An unknown CharaID
            // logs and ends without touching the image.
            if (image == null)
            {
                Debug.Log("<color=Red> V2ResourceManager.RequestCharaIllustImageToImage image NULL</color>");
                yield break;
            }
            CharaStableData Character = null;
            Character = MemberDataManager.Instance.Get_CharaStableData_ByCharaID(CharaID);
            if (Character == null)
            {
                Debug.Log("<color=Red> V2ResourceManager.RequestCharaIllustImageToImage ERROR: no matched Chara for CharaID[" + CharaID + "]</color>");
                yield break;
            }
            var FileName = Character.FileName;  // Chara ファイル名ゲット
            if (0 != Version)
            {
                FileName += Version.ToString();
            }
            FileName += "_" + ClothType + "_" + FaceType;
            yield return StartCoroutine(LoadImageToImage(FileName, image, 0));
        }

        // sourceLoad
        public IEnumerator LoadSoundToSound(string mainName, AudioSource source, int Flag_Perm = 0) // FlagPermビットフィード
        {
            // The clip is cleared first so a null clip afterwards means the load failed rather
            // than an older clip remaining. The name is lower-cased before GetObject, so sounds
            // are stored and found under lower-case keys in the per-scene object cache.
            bool FlagPerm = false;
            int Flag_LoadingDone = 0;
            if (null == source)
            {
                Debug.Log("<color=Red> V2ResourceManager.LoadSoundToSound Sound NULL</color>");
                yield break;
            }
            source.clip = null;
            string BundleName = mainName.ToLower();
            // フォルダ名スル―
            GetObject(BundleName, obj =>
            {
                if (obj == null)
                {
                    Debug.Log("<color=Red> V2ResourceManager.LoadSoundToSound GetObject Return NULL</color>");
                }
                else
                {
                    source.clip = (AudioClip)obj;
                }
                Flag_LoadingDone = 1;
            }, FlagPerm);
            while (Flag_LoadingDone == 0)
            {
                yield return null;
            }
            if (Util.isDebug)
            {
                if (null != source.clip)
                {
                    Debug.Log("<color=Yellow> V2ResourceManager.LoadSoundToSound GetObject Succeed!:" + mainName + "</color>");
                }
                else
                {
                    Debug.Log("<color=Red> V2ResourceManager.LoadSoundToSound GetObject Failed!:" + mainName + "</color>");
                }
            }
        }

        // use when caching object for later use 
        public IEnumerator PreLoadSoundWithoutObject(string mainName, int Flag_Perm = 0) // FlagPermビットフィード
        {
            // Unlike LoadSoundToSound the name is passed as given, so a later request must use the
            // same letter case to hit the object cache.
            bool FlagPerm = Flag_Perm == 0 ? false : true;
            int Flag_LoadingDone = 0;
            // フォルダ名スル―
            GetObject(mainName, obj =>
            {
                Flag_LoadingDone = 1;
            }, FlagPerm);
            while (Flag_LoadingDone == 0)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Unloads the textures of per-scene sprites, skipping any whose name contains both
        /// "chara_sd_" and "_normal", then replaces both per-scene dictionaries with empty ones and
        /// asks Unity to unload unused assets. Permanent caches are untouched.
        /// </summary>
        public void UnloadSceneResources()
        {
            foreach (var dict in ActualSceneSprite) // Destroy中のSpriteのメモリ処理
            {
                // Unity's bool conversion is false for destroyed sprites, so those entries are
                // skipped instead of touching a dead texture.
                if (dict.Value)
                {
                    // eachcharaはスキップ
                    if (dict.Value.name.Contains("chara_sd_") && dict.Value.name.Contains("_normal"))
                    {
                        continue;
                    }
                    Resources.UnloadAsset(dict.Value.texture);
                }
            }
            ActualSceneSprite = null;
            ActualSceneObject = null;
            ActualSceneSprite = new Dictionary<string, Sprite>();
            ActualSceneObject = new Dictionary<string, UnityEngine.Object>();
            // Objects dropped from ActualSceneObject are freed only through this call, since they
            // are not unloaded one by one.
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Removes the exact name from both object caches without unloading the asset itself;
        /// memory is reclaimed only by a later unused-asset unload.
        /// </summary>
        public void UnloadObject(string filename)
        {
            if (ActualSceneObject.ContainsKey(filename))
            {
                ActualSceneObject[filename] = null;
                ActualSceneObject.Remove(filename);
            }

            if (PermObject.ContainsKey(filename))
            {
                PermObject[filename] = null;
                PermObject.Remove(filename);
            }
        }

        public void UnloadSprite(string filename)
        {
            // Lower-cased because sprite cache keys are stored in lower case; each matching
            // sprite's texture is unloaded before its entry is removed.
            filename = filename.ToLower();
            if (ActualSceneSprite.ContainsKey(filename))
            {
                var sp = ActualSceneSprite[filename];
                if (sp)
                {
                    Resources.UnloadAsset(sp.texture);
                }
                ActualSceneSprite[filename] = null;
                ActualSceneSprite.Remove(filename);

            }

            if (PermSprite.ContainsKey(filename))
            {
                var sp = PermSprite[filename];
                if (sp)
                {
                    Resources.UnloadAsset(sp.texture);
                }
                PermSprite[filename] = null;
                PermSprite.Remove(filename);
            }
        }

        // if fail return before callback
        public Sprite GetSprite(string filename, UnityAction<Sprite> callback = null, bool loadPerm = false)
        {
            // Exact-name check against 404 failures; the callback gets null before the method
            // returns null.
            if (failDownloadName.Contains(filename))
            {
                if (callback != null)
                {
                    callback(null);
                }
                return null;
            }
            Sprite cached = null;
            try
            {
                // Permanent cache is checked first, then the per-scene cache; on a hit, cached is
                // returned now and also passed to the callback below.
                if (!PermSprite.TryGetValue(filename.ToLower(), out cached) && !ActualSceneSprite.TryGetValue(filename.ToLower(), out cached))
                {
                    // The name is passed through unchanged, but AddSpriteToDictionary stores keys
                    // in lower case, so the cache lookup above uses the lower-case name.
                    var lowerFileName = filename;
                    // If another load of this exact name is running, the whole call is retried
                    // once that load clears loadingfiles, and null is returned for now.
                    if (!loadingfiles.ContainsKey(filename))
                    {
                        loadingfiles.Add(filename, true);
                    }
                    else
                    {
                        StartCoroutine(WaitUntilABLoadFinish(filename, () => { GetSprite(filename, callback, loadPerm); }));
                        return null;
                    }
                    // On a miss the method returns null and the callback fires when the bundle
                    // load ends.
                    LoadSprite(lowerFileName, obj =>
                    {
                        bool added = false;
                        if (obj != null)
                        {
                            // AddSpriteToDictionary keeps an entry already present under the same
                            // key, so a sprite loaded twice does not replace the cached one.
                            if (loadPerm)
                            {
                                added = AddSpriteToDictionary(obj, ref PermSprite, filename);
                            }
                            else
                            {
                                added = AddSpriteToDictionary(obj, ref ActualSceneSprite, filename);
                            }
                        }
                        if (callback != null)
                        {
                            if (obj != null)
                            {
                                // The callback gets a fresh cache lookup by the requested name
                                // rather than obj itself, so it receives whatever entry the
                                // dictionary holds under that lower-case key.
                                callback(GetSprite(filename, null));
                            }
                            else
                            {
                                callback(null);
                            }
                        }
                    });
                }

                // Reached on a cache hit and also after a load was started; in the second case
                // cached is null and nothing is called here.
                if (callback != null && cached != null)
                {
                    callback(cached);
                }
            }
            catch (Exception e)
            {
                // Any exception in lookup or load setup reports null through the callback and
                // returns null.
                Debug.Log(e);
                if (callback != null)
                {
                    callback(null);
                }
                return null;
            }
            return cached;
        }

        public void GetObject(string filename, UnityAction<UnityEngine.Object> callback, bool loadPerm = false)
        {
            // Object names are used exactly as given, with no lower-casing, in both caches and in
            // loadingfiles.
            UnityEngine.Object cached = null;
            try
            {
                if (!string.IsNullOrEmpty(filename))
                {
                    // Permanent cache first, then per-scene cache; a hit falls through to the
                    // callback below with the cached object.
                    if (!PermObject.TryGetValue(filename, out cached) && !ActualSceneObject.TryGetValue(filename, out cached))
                    {
                        if (!loadingfiles.ContainsKey(filename))
                        {
                            loadingfiles.Add(filename, true);
                        }
                        else
                        {
                            // A load of this name is in flight, so the request is repeated after
                            // it finishes and this call returns without calling back.
                            StartCoroutine(WaitUntilABLoadFinish(filename, () => { GetObject(filename, callback, loadPerm); }));
                            return;
                        }

                        // The callback runs only when the dictionary add succeeds;
                        // AddObjectToDictionary returns false only on an exception.
                        LoadObject(filename, obj =>
                        {
                            bool added = false;
                            if (loadPerm)
                            {
                                added = AddObjectToDictionary(obj, filename, ref PermObject);
                            }
                            else
                            {
                                added = AddObjectToDictionary(obj, filename, ref ActualSceneObject);
                            }
                            try
                            {
                                if (added && callback != null)
                                {
                                    callback(obj);
                                }
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e);
                                // Rethrown so the failure leaves the load callback instead of
                                // being swallowed here.
                                throw;
                            }

                        }, loadPerm);
                        // Returns here so the synchronous callback below is not also called for a
                        // load that is still running.
                        return;
                    }
                }
                else
                {
                    // Empty name: cached is still null, so the callback below receives null.
                    Debug.LogError("GetObject Filename null, filename: " + filename);
                }


                if (callback != null)
                {
                    callback(cached);
                }

            }
            catch (Exception e)
            {
                Debug.Log(e);
                // Any exception while looking up or starting a load raises fatal error "0997" and
                // is rethrown to the caller.
                ErrorManager.Instance.FatalError("0997", "ファイル読み込み失敗");
                throw;
            }
        }

        /// <summary>
        /// With no cached copy the table is downloaded and saved. Otherwise a HEAD request fetches
        /// the ETag header, which is compared with the local file's MD5 in lower-case hex; a match
        /// calls back at once and a mismatch deletes the cached file and downloads it again. The
        /// callback runs after the download even if the download delivered nothing.
        /// </summary>
        public void GetText_IfHashDiff(string fileName, UnityAction callback)
        {
            string cachepath = NetworkManager.Instance.pathmanager.NetworkGetCachePath() + fileName;
            bool isTableExist = File.Exists(cachepath);
            if (!isTableExist)
            {
                GetText(fileName, (str) =>
                {
                    callback();
                }, tryDownload: true, saveText: true);
                Debug.Log("csv。fileName：" + fileName + "。ローカルにファイルがないためダウンロード");
            }
            else
            {
                string getETag = "ETag";

                GetHash(fileName, (getServerHash) =>
                {
                    // ETag values come quoted, so a header value "abc123" with surrounding quotes
                    // becomes abc123 before the compare.
                    getServerHash = getServerHash.Replace("\"", string.Empty);
                    bool isHashEqual = GetLocalHash(cachepath) == getServerHash;
                    if (!isHashEqual)
                    {
                        DeleteFile(fileName);
                        GetText(fileName, (str) =>
                        {
                            Debug.Log("csv。fileName：" + fileName + "。AmazonS3とハッシュ値が違うためダウンロード。ローカル：" + GetLocalHash(cachepath) + ", AmazonS3：" +
                                                 getServerHash);
                            callback();
                        }, tryDownload: true, saveText: true);
                    }
                    else
                    {
                        callback();
                        Debug.LogWarning("csv。fileName：" + fileName + "。DLの必要なし");
                    }
                }, getETag);

            }

        }

        /// <summary>
        /// Opens with FileShare.ReadWrite so the read succeeds while another handle has the file
        /// open for writing. BitConverter gives "9E-A1-..." style text, which is lower-cased and
        /// stripped of dashes to give 32 hex characters. Throws if the file does not exist, so
        /// callers check first.
        /// </summary>
        private string GetLocalHash(string cachepath)
        {
            FileStream file = new FileStream(cachepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(file);
            md5.Clear();
            file.Close();
            string responseString = BitConverter.ToString(retVal).ToLower().Replace("-", string.Empty);
            return responseString;
        }

        // テキストID指定して読み込む共通化
        // if failed return empty string
        // if in local return file Text
        // if in async server return ""(empty string)  and callback
        public string GetText(string filename, UnityAction<string> callback, bool tryDownload = true, bool saveText = true, bool force_download = false)
        {
            // With a cached file (and no force_download) the whole text is read, passed to the
            // callback and also returned. Otherwise, with tryDownload, the file is fetched from
            // Util.TableUrl and the callback gets the body, or an empty string when the download
            // returned nothing, while this call returns an empty string. With neither, it returns
            // an empty string and never calls back.
            string text = string.Empty;
            string cachepath = NetworkManager.Instance.pathmanager.NetworkGetCachePath() + filename;
            if (CheckFile(filename) && !force_download)
            {
                text = File.ReadAllText(cachepath);
                if (callback != null)
                {
                    callback(text);
                }
            }
            else
            {
                if (tryDownload)
                {
                    var networpath = Util.TableUrl;
                    DownloadFile(filename, networpath, www =>
                    {
                        var response = string.Empty;
                        if (www != null)
                        {
                            response = www.downloadHandler.text;
                        }

                        if (callback != null)
                        {
                            callback(response);
                        }
                    }, saveText);
                }
            }
            return text;
        }

        // テキストID指定して読み込む共通化 (ヘッダーのハッシュ値取る専用)
        public void GetHash(string filename, UnityAction<string> callback, string headerKey)
        {
            // Sends a HEAD request (isHeader true) and saves nothing; the callback gets the named
            // header, or an empty string when no response came. Names that earlier answered 404
            // call back with an empty string at once.
            string text = string.Empty;
            var networpath = Util.TableUrl;

            DownloadFile(filename, networpath, www =>
            {
                var GetResponse = string.Empty;
                if (www != null)
                {
                    GetResponse = www.GetResponseHeader(headerKey);
                }

                if (callback != null)
                {
                    callback(GetResponse);
                }
            }, false, false, false, true);
        }

        /// <summary>
        /// Loads synchronously from Unity's Resources folder rather than from bundles, keyed by the
        /// given path. Empty names and assets that fail to load are skipped, and an existing key
        /// keeps its first object.
        /// </summary>
        public void LoadLocalResources(List<string> necessaryResources, bool is_perm = false)
        {
            if (necessaryResources != null)
            {
                foreach (var d in necessaryResources)
                {
                    if (string.IsNullOrEmpty(d))
                    {
                        continue;
                    }

                    UnityEngine.Object tmpFile = (UnityEngine.Resources.Load(d));
                    if (tmpFile)
                    {

                        if (is_perm)
                        {
                            if (!PermObject.ContainsKey(d))
                            {
                                PermObject.Add(d, tmpFile);
                            }
                        }
                        else
                        {
                            if (!ActualSceneObject.ContainsKey(d))
                            {
                                ActualSceneObject.Add(d, tmpFile);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A cached file reports true synchronously; otherwise the file is downloaded and saved,
        /// and DownloadNormalFile also reports true whatever the download result.
        /// </summary>
        public void CheckDownloadNormalFile(string filename, UnityAction<bool> isDownloadOver, bool force_download = false)
        {
            if (!force_download && CheckFile(filename))
            {
                if (isDownloadOver != null)
                {
                    isDownloadOver(true);
                }
            }
            else
            {
                DownloadNormalFile(filename, isDownloadOver);
            }
        }

        /// <summary>
        /// Bundles holding Sprite assets give all of them. Otherwise the first asset is cast to
        /// Texture2D and wrapped in a full-size sprite with a centre pivot. If that cast fails, a
        /// warning is logged and the callback gets the empty array. A null bundle gives the
        /// callback null.
        /// </summary>
        private void LoadSprite(string filename, UnityAction<Sprite[]> callback)
        {
            StartCoroutine(LoadFromAssetBundle(filename, bundle =>
            {
                if (bundle)
                {
                    Sprite[] sprite = bundle.LoadAllAssets<Sprite>();
                    if (sprite.Length == 0)
                    {
                        var texture = bundle.LoadAllAssets();
                        try
                        {
                            var tex = (Texture2D)texture[0];
                            Sprite s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), image_pivot_preset);
                            sprite = new Sprite[1];
                            sprite[0] = s;
                            Resources.UnloadAsset(texture[0]);
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogWarning(e);
                        }
                    }
                    // Unload(false) frees only the bundle's own data after a short delay and
                    // leaves the sprites already loaded from it in memory.
                    StartCoroutine(ABWaiOneframeToUnload(bundle));
                    callback(sprite);

                }
                else
                {
                    callback(null);
                }
                // Cleared after the callback, so the callback's own cache lookup still sees this
                // name as loading; requests waiting in WaitUntilABLoadFinish resume on a later
                // frame.
                if (loadingfiles.ContainsKey(filename))
                {
                    loadingfiles.Remove(filename);
                }

            }));
        }

        /// <summary>
        /// Only the first asset in the bundle is kept and handed to the callback; an empty bundle
        /// logs an error and gives null.
        /// </summary>
        private void LoadObject(string filename, UnityAction<UnityEngine.Object> callback, bool loadPerm)
        {
            UnityEngine.Object obj = null;
            StartCoroutine(LoadFromAssetBundle(filename, bundle =>
            {
                if (bundle)
                {
                    UnityEngine.Object[] @object = bundle.LoadAllAssets();
                    if (@object != null && @object.Length > 0)
                    {
                        obj = @object[0];
                    }
                    else
                    {
                        Debug.LogError("AssetBundle Not Present in" + filename);
                    }
                    callback(obj);
                    bool unloadProcecss = true;
                    try
                    {
                        // The cast throws for assets that are not audio clips; the catch logs it
                        // and leaves unloadProcecss true, so those bundles are unloaded as usual.
                        // A null obj casts to null and is skipped.
                        AudioClip audio = (AudioClip)obj;
                        if (audio != null)
                        {
                            Debug.LogWarning("音長さ" + audio.length);
                            // Streaming clips keep their bundle open; in StoryV3, non-bgm ones are
                            // queued for UnloadAssetBundle, while streaming bundles loaded
                            // elsewhere stay open.
                            if (audio.loadType == AudioClipLoadType.Streaming)
                            {
                                unloadProcecss = false;
                                if (LoadSceneDataManager.Instance.actualScene == "StoryV3" && !filename.Contains("bgm"))
                                {
                                    needToUnloadList.Add(bundle);
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log("asset bundle cast fail : 音チェック " + e);
                    }


                    if (unloadProcecss)
                    {
                        StartCoroutine(ABWaiOneframeToUnload(bundle));
                    }
                }
                else
                {
                    callback(null);
                }
                if (loadingfiles.ContainsKey(filename))
                {
                    loadingfiles.Remove(filename);
                }
            }));
        }

        /// <summary>
        /// Unloads each queued streaming bundle with Unload(false), keeping loaded clips in memory
        /// and skipping destroyed entries, then empties the queue.
        /// </summary>
        public void UnloadAssetBundle()
        {
            for (int i = 0; i < needToUnloadList.Count; i++)
            {
                if (needToUnloadList[i] != null)
                {
                    needToUnloadList[i].Unload(false);
                }
            }
            needToUnloadList.Clear();
        }

        /// <summary>
        /// Waits 0.2 seconds of scaled time rather than one frame; the bool check skips a bundle
        /// that is already gone.
        /// </summary>
        IEnumerator ABWaiOneframeToUnload(AssetBundle bundle)
        {
            yield return new WaitForSeconds(0.2f);
            if (bundle)
            {
                bundle.Unload(false);
            }
        }

        /// <summary>
        /// Polls once per frame while the name is still loading, then runs the callback; since
        /// callers start it while the key exists, the callback always comes on a later frame.
        /// </summary>
        IEnumerator WaitUntilABLoadFinish(string filename, UnityAction callback)
        {
            while (loadingfiles.ContainsKey(filename))
            {
                yield return null;
            }
            callback();
        }

        /// <summary>
        /// An empty name gives null. A cached file is opened asynchronously from the cache
        /// directory. Only when no cached file exists is the bundle downloaded, built from the
        /// downloaded bytes and also saved, so the next call opens it from disk. A cached file that
        /// fails to open gives null without any download attempt.
        /// </summary>
        IEnumerator LoadFromAssetBundle(string filename, UnityAction<AssetBundle> callback)
        {
            if (string.IsNullOrEmpty(filename))
            {
                callback(null);
                yield break;
            }
            AssetBundleCreateRequest bundleRequest = null;

            AssetBundle bundle = null;
            var isFile = false;
            var cachepath = NetworkManager.Instance.pathmanager.NetworkGetCachePath();
            if (CheckFile(filename))
            {
                isFile = true;
                bundleRequest = AssetBundle.LoadFromFileAsync((Path.Combine(cachepath, filename)));
                if (bundleRequest != null)
                {
                    yield return bundleRequest;
                    bundle = bundleRequest.assetBundle;
                }
            }

            if (bundle == null && !isFile)
            {
                DownloadFile(filename, Util.DownloadURL, (UnityWebRequest www) =>
                {
                    if (www != null)
                    {
                        var caBundle = AssetBundle.LoadFromMemory(www.downloadHandler.data);
                        callback(caBundle);
                    }
                    else
                    {
                        callback(null);
                    }
                }, true, true);
            }
            else
            {
                callback(bundle);
            }
        }

        /// <summary>
        /// The file is saved to the cache by DownloadFile's defaults; the flag passed on is true
        /// even when www is null.
        /// </summary>
        void DownloadNormalFile(string filename, UnityAction<bool> isDownloadOver)
        {
            DownloadFile(filename, Util.DownloadURL, (UnityWebRequest www) =>
            {
                if (isDownloadOver != null)
                {
                    isDownloadOver(true);
                }
            });
        }

        /// <summary>
        /// A bundle holding one sprite stores it under the requested name in lower case, otherwise
        /// each sprite is stored under its own lower-cased name. Example: one sprite "Icon"
        /// requested as "card_icon_5" gives key "card_icon_5"; sprites "Btn_A" and "Btn_B" give
        /// "btn_a" and "btn_b". Existing keys are kept, a null array throws and returns false, and
        /// true is returned even if nothing was added.
        /// </summary>
        private bool AddSpriteToDictionary(Sprite[] sprite, ref Dictionary<string, Sprite> dict, string test_name = "")
        {
            try
            {
                foreach (Sprite s in sprite)
                {
                    string sprite_name = s.name.ToLower();
                    if (sprite.Length == 1 && test_name != string.Empty)
                    {
                        sprite_name = test_name.ToLower();
                    }
                    if (!dict.ContainsKey(sprite_name))
                    {
                        dict.Add(sprite_name, s);
                    }
                }
                return true;
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
                return false;
            }
        }

        /// <summary>
        /// Stores under the exact name; an existing key keeps its object and still returns true.
        /// </summary>
        private bool AddObjectToDictionary(UnityEngine.Object file, string filename, ref Dictionary<string, UnityEngine.Object> dict)
        {
            try
            {
                if (!dict.ContainsKey(filename))
                {
                    dict.Add(filename, file);
                }
                return true;
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
                return false;
            }
        }

        /// <summary>
        /// Synchronous cache lookup with no loading: permanent cache first, then per-scene cache. A
        /// null or empty name, or an absent entry, gives null.
        /// </summary>
        public UnityEngine.Object GetObjectDirect(string filename)
        {
            UnityEngine.Object obj = null;
            if (!string.IsNullOrEmpty(filename))
            {
                PermObject.TryGetValue(filename, out obj);
                if (obj == null)
                {
                    ActualSceneObject.TryGetValue(filename, out obj);
                }
                else
                {
                    return obj;
                }
            }
            return obj;
        }

        // が減率的にやる処理
        public void LoadAllResourcesbyList(int index, List<string> necessaryResources, UnityAction End_Callback)
        {
            // Loads one object per step, starting the next only from the previous GetObject
            // callback, and shows the loading window only at index 0. A null list skips straight
            // to hiding the window and calling End_Callback.
            if (necessaryResources != null)
            {
                if (index == 0)
                {
                    LoadWindow.SetActive(true);
                }
                int total_Count = necessaryResources.Count;
                // Example: index 3 of 12 sets the total bar to 0.25; the bar reaches 1 only on the
                // final call, where index equals the count.
                float total_Progress = (float)index / total_Count;
                SetTotalBarValue(total_Progress);
                if (index < necessaryResources.Count)
                {
                    // The callback raises index and recurses, so the chain continues only if
                    // GetObject calls back.
                    GetObject(necessaryResources[index], (UnityEngine.Object obj) =>
                    {
                        SetSingleBarValue(1f);
                        index += 1;
                        LoadAllResourcesbyList(index, necessaryResources, End_Callback);
                    });
                    return;
                }
            }
            // Reached when index equals the count or the list is null; the window is hidden here
            // even when the caller showed it some other way.
            LoadWindow.SetActive(false);
            if (End_Callback != null)
            {
                End_Callback();
            }
        }

        /// <summary>
        /// Per-call counter for LoadAllSpritesbyList: key is a call id, value is how many of its
        /// two loading chains have emptied the list. Entries are never removed, so each id equals
        /// the count at registration and stays unique.
        /// </summary>
        private Dictionary<int, byte> mmmmmm = new Dictionary<int, byte>();

        public void LoadAllSpritesbyList(int index, List<string> necessaryResources, UnityAction End_Callback, bool showLoading = true, bool perm = false)
        {
            // Copied because both loading chains remove names from the list; the caller's list is
            // left unchanged.
            var s_necessaryResources = new List<string>(necessaryResources ?? new List<string>());

            if (necessaryResources != null && necessaryResources.Count > 0)
            {

                if (showLoading)
                {
                    LoadWindow.SetActive(true);
                }
                int total_count = necessaryResources.Count;
                LoadProgress = 0;
                // Each finished sprite adds this share, e.g. 4 names give 0.25 per sprite and 1.0
                // after all four.
                float single_pr = 1f / total_count;

                SetTotalBarValue(LoadProgress);

                int d = mmmmmm.Count;
                mmmmmm.Add(d, 0);
                // Registers this call's counter at 0 and starts one chain; a second chain follows
                // on the same shared copy. Each chain takes the front name before loading, so
                // every name is loaded by only one chain, and End_Callback waits for both chains
                // to finish.
                LoadSpritesList(s_necessaryResources, End_Callback, single_pr, showLoading, d, perm);

                // 一個ずつ動かすやつ。並列処理と１個ずつしても大丈夫。
                LoadSpritesList(s_necessaryResources, End_Callback, single_pr, showLoading, d, perm);
            }
            else
            {
                // A null or empty list calls back at once without showing the loading window.
                if (End_Callback != null)
                {
                    End_Callback();
                }
            }

        }


        /// <summary>
        /// Takes the front name, removes it (Remove drops the first match, which is that front
        /// element) and loads it; the GetSprite callback recurses to take the next one. A cached
        /// sprite calls back inside GetSprite, so a run of cached names nests that many calls deep.
        /// </summary>
        private void LoadSpritesList(List<string> necessaryResources, UnityAction End_Callback, float single_pr, bool showLoading, int loadNum, bool perm)
        {
            if (necessaryResources.Count > 0)
            {
                var fileName = necessaryResources[0];
                necessaryResources.Remove(fileName);
                UnityEngine.Debug.LogWarning("name : " + fileName);
                GetSprite(fileName, (Sprite obj) =>
                {
                    LoadProgress += single_pr;
                    SetTotalBarValue(LoadProgress);
                    LoadSpritesList(necessaryResources, End_Callback, single_pr, showLoading, loadNum, perm);
                }, perm);
                return;
            }
            else
            {
                // 以下の2個動かす方法使えば、普通な1つだけ動かすやり方の2倍速くになった
                if (mmmmmm.ContainsKey(loadNum))
                {
                    mmmmmm[loadNum] += 1;
                    // 待つ
                    if (mmmmmm[loadNum] < 2)
                        return;
                }
                else // 予想外
                {
                    UnityEngine.Debug.LogError("FATALLLLLLL ERROR 読み込み　大失敗");
                }
            }

            // Runs once per LoadAllSpritesbyList call, from whichever chain finishes last.
            if (showLoading)
            {
                LoadWindow.SetActive(false);
            }
            if (End_Callback != null)
            {
                End_Callback();
            }

        }


        // 読み込み率
        public void LoadAllNormalFilesbyList(int index, List<string> necessaryResources, UnityAction End_Callback, bool showLoading = true)
        {
            // Downloads each uncached file in order, one step per callback, updating the total bar
            // as index over count. The recursive calls pass only three arguments, so showLoading
            // is true on every step after the first and the window is hidden at the end.
            if (necessaryResources != null && index < necessaryResources.Count)
            {
                if (index == 0 && showLoading)
                {
                    LoadWindow.SetActive(true);
                }
                int total_Count = necessaryResources.Count;
                float total_Progress = (float)index / total_Count;
                SetTotalBarValue(total_Progress);

                // Empty names are skipped without a download but still count toward the progress.
                if (string.IsNullOrEmpty(necessaryResources[index]))
                {
                    index += 1;
                    LoadAllNormalFilesbyList(index, necessaryResources, End_Callback);
                    return;
                }
                CheckDownloadNormalFile(necessaryResources[index], (bool obj) =>
                {

                    index += 1;
                    LoadAllNormalFilesbyList(index, necessaryResources, End_Callback);
                });
                return;

            }

            if (showLoading)
            {
                LoadWindow.SetActive(false);
            }
            if (End_Callback != null)
            {
                End_Callback();
            }
        }

        // ファイルの存在確認
        public bool CheckFile(string filename)
        {
            // True only when the name is non-empty and a file exists at the cache path plus the
            // name.
            if (!string.IsNullOrEmpty(filename))
            {
                var cachepath = NetworkManager.Instance.pathmanager.NetworkGetCachePath() + filename;
                if (File.Exists(cachepath))
                {
                    return true;
                }
            }
            return false;
        }



        //　ファイル削除
        public bool DeleteFile(string filename)
        {
            // Returns true only when the cached file existed and File.Delete returned; exceptions
            // from File.Delete reach the caller.
            if (!string.IsNullOrEmpty(filename))
            {
                var cachepath = NetworkManager.Instance.pathmanager.NetworkGetCachePath() + filename;
                if (CheckFile(filename))
                {
                    File.Delete(cachepath);
                    return true;
                }
            }
            return false;
        }

        //　キャッシュする領域ファイル全削除
        public void DeleteAllCache()
        {
            // The stored download version is set to -1 first, so the next version check treats any
            // positive resource version as newer, and CheckAssetBundleListCor then skips every R
            // entry because the version is below zero. Only top-level files of the cache directory
            // are deleted.
            TotalDataManager.Instance.playerdatamanager.SetDownload_Version(-1);
            string[] files = Directory.GetFiles(NetworkManager.Instance.pathmanager.NetworkGetCachePath());
            for (int i = 0; i < files.Length; i++)
            {
                File.Delete(files[i]);
            }
        }

        // ファイル書き込み
        public bool WriteAllBytes(string filename, byte[] bytes, UnityAction errFunc)
        {

            // Deletes the old file before writing. On any exception it shows storage error "5627"
            // whose action is errFunc and returns false; Download passes its own retry as errFunc,
            // so that action restarts the download.
            string path = NetworkManager.Instance.pathmanager.NetworkGetCachePath() + filename;
            try
            {
                Debug.LogWarning("WriteAllBytes " + path);

                DeleteFile(filename);
                File.WriteAllBytes(path, bytes);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                ErrorManager.Instance.UnaspectedError(errFunc, "5627", "内部ストレージのスペースが足りません\n他のファイルを消してからやり直してください\nゲームを遊ぶ為に200MB以上のスペースが必要です", "ファイルエラー");
                return false;
            }
        }

        // ファイル書き込み
        public bool WriteAllText(string filename, string contens, UnityAction errFunc)
        {

            // Same delete-then-write and error handling as WriteAllBytes; CheckIfAlreadyDownload
            // passes null for errFunc.
            string path = NetworkManager.Instance.pathmanager.NetworkGetCachePath() + filename;
            try
            {
                DeleteFile(filename);
                File.WriteAllText(path, contens);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                ErrorManager.Instance.UnaspectedError(errFunc, "5627", "内部ストレージのスペースが足りません\n他ファイルを消してからやり直してください\nゲームを遊ぶ為に200MB以上のスペースが必要です", "ファイルエラー");
                return false;
            }
        }

        // テキストID指定して読み込む共通化 // 旧13行の一行テキストはstring.Split(',')で取得してくだされー
        public void DownloadFile(string filename, string network_path, UnityAction<UnityWebRequest> getfile, bool savefile = true, bool isAssetBundle = false, bool unloadAssetAfterDownload = false, bool isHeader = false)
        {
            // The URL is network_path followed directly by filename. Names that answered 404 call
            // back with null synchronously instead of starting a request.
            errorCount = 0; // エラーカウントリセット
            if (failDownloadName.Contains(filename))
            {
                if (getfile != null)
                {
                    getfile(null);
                }
                return;
            }

            StartCoroutine(Download(filename, network_path + filename, getfile, savefile, isAssetBundle, unloadAssetAfterDownload, isHeader));
        }

        private IEnumerator Download(string filename, string serverURL, UnityAction<UnityWebRequest> getfile = null, bool savefile = true, bool checkBundle = false, bool unloadAssetAfterDownload = false, bool isHeader = false)
        {
            // In the Movie scene, on Android or on iOS with under 1600 MB of system memory, the
            // request starts one frame later.
            if (LoadSceneDataManager.Instance.actualScene == "Movie")
                if ((Util.isAndroid) || (Util.isiOS && SystemInfo.systemMemorySize < 1600))
                    yield return null;
            if (!isHeader)
                UnityEngine.Debug.LogWarning("Starting Download " + filename + " path : " + serverURL);
            // エラー通信時の関数 メッセージ付き
            UnityAction errFunc = () =>
            {
                // Retry restarts the whole download with the same name, URL and callback; isHeader
                // is not passed and defaults to false, so a retried HEAD request is sent as a GET.
                StartCoroutine(Download(filename, serverURL, getfile, savefile, checkBundle, false));
            };

            // HEAD fetches only headers for GetHash; every other call uses GET.
            UnityWebRequest request = isHeader == false ? UnityWebRequest.Get(serverURL) : UnityWebRequest.Head(serverURL);
            request.SendWebRequest();
            // The request is polled below instead of awaited so stalls can be detected while it
            // runs.
            float timer = Time.time;
            float download_progress = 0;

            while (!request.isDone)
            {
                // The stall timer restarts whenever progress changes, so only 7 seconds without
                // any progress aborts; e.g. progress stuck at 0.4 from time 10 aborts once time
                // passes 17.
                if (download_progress != request.downloadProgress)
                {
                    download_progress = request.downloadProgress;
                    SetSingleBarValue(download_progress);
                    timer = Time.time;
                }

                // 本来は10秒ルールで再接続かけたいとこだけどとりあえず7秒、その後最終エラー
                if ((Time.time - timer) > 7.0f)
                {
                    request.Abort();
                    errorCount++;
                    if (errorCount > 1) // 二回目以上はちょっと待つ(通信速度回復待ち)0.11sから0.45sの間にしとこう
                    {
                        float rand_time_buffer = UnityEngine.Random.Range(0.11f, 0.45f);
                        yield return new WaitForSeconds(rand_time_buffer);
                    }
                    // The retry is silent on the first timeout, when iskosokoso is set, in the
                    // Download scene, or whenever the network is reachable; the error window with
                    // a retry button appears only otherwise. In both cases a new coroutine takes
                    // over and this one ends.
                    if (errorCount == 1
                    || iskosokoso || LoadSceneDataManager.Instance.actualScene == "Download" || Application.internetReachability != NetworkReachability.NotReachable)
                    { // 1回目だけはエラーウィンドウ出さずに色々処理後に再ダウンロードしてほしい
                        yield return null;
                        errFunc();
                    }
                    else
                    {
                        ErrorManager.Instance.UnaspectedError(errFunc, "02318", "通信エラーが発生しました\n電波状況を確認し再度お試しください", "エラー");
                    }
                    yield break;
                }
                yield return null;
            }

            // 通信成功時は response headerあるか 通信失敗するからここまで到達しないかも の確認
            if (!request.isNetworkError && !request.isHttpError)
            {
                bool is_request_msg_empty; // ファイルのデータかタグorレスポンス等のヘッダーかで、ファイルで200で tag/HttpとServer/request header から来て空になっていないか（404ならemptytになるらしい）
                if (isHeader == false) // ファイルの場合の確認
                {
                    // For a GET, the response counts as empty when no bytes arrived and the
                    // handler holds no data.
                    is_request_msg_empty = request.downloadedBytes == 0 && request.downloadHandler.data == null;
                }
                else
                {
                    // For a HEAD, the response counts as empty when it carries no headers at all.
                    is_request_msg_empty = request.GetResponseHeaders().Count <= 0;
                    if (is_request_msg_empty)
                    {
                        UnityEngine.Debug.LogError("Download Error_responseHeaderDic.Count: " + request.GetResponseHeaders().Count);
                    }
                }


                if (is_request_msg_empty) // 空になってたら200でもここに来る（errline）
                {
                    UnityEngine.Debug.LogError("Download Error: " + filename);
                    // Callers treat a null request as failure; an empty 200 response is not saved.
                    getfile(null);
                }
                else // そうでないなら通常の処理
                {
                    if (isHeader == false)
                        UnityEngine.Debug.LogWarning("Download Success: " + filename);
                    bool WriteAllBinarySuccess = true; // 書き込み処理に成功したかどうか
                    if (savefile)
                    {
                        // If writing fails the callback is not called; WriteAllBytes shows the
                        // storage error, whose action reruns this download.
                        WriteAllBinarySuccess = WriteAllBytes(filename, request.downloadHandler.data, errFunc);
                    }
                    if (WriteAllBinarySuccess)// 書き込み完了or書き込み処理無いならここに来る
                    {
                        getfile(request);
                    }
                }

                // Disposed right after the callback, so callers must read data and headers inside
                // the callback and not keep the request.
                request.Dispose();
                yield break;
            }
            // エラー http通信から来るこっち（their error rete）
            else
            {
                // Error text and code are copied before Dispose, which releases the request.
                string reqMsg = request.error;
                long tmpResponseCode = request.responseCode;

                request.Dispose();

                UnityEngine.Debug.LogError("Download Error: " + filename + "\nerror: " + reqMsg + "\n response_code " + tmpResponseCode);
                // A 404 is treated as permanent: the name is recorded so later requests for it
                // fail at once, and the callback gets null.
                if (tmpResponseCode == 404)
                {
                    failDownloadName.Add(filename);
                    getfile(null);
                    yield break;
                }

                // Other errors retry silently in the Download scene and otherwise show error
                // "01007" with a retry button; the callback is not called until a retry succeeds.
                if (LoadSceneDataManager.Instance.actualScene == "Download")
                {
                    errFunc();
                }
                else
                {
                    ErrorManager.Instance.UnaspectedError(errFunc, "01007", "ダウンロードに失敗しました\n通信環境と本体の空き容量を確認し\n再度お試しください", "エラー");
                }
            }
        }

        public void ActiveLoadWin(bool active, bool dont_touch_curtain = true)
        {
            LoadWindow.SetActive(active);
            DontTouchCurtain.SetActive(dont_touch_curtain);
        }

        // 読み込み率　シングル
        private void SetSingleBarValue(float progress)
        {
            // Does nothing while iskosokoso is set. Values above 1 are clamped; e.g. 0.4567 fills
            // the bar to 0.4567 and shows "45.67%".
            if (iskosokoso)
            {
                return;

            }
            if (progress > 1)
            {
                progress = 1;
            }
            single_bar.fillAmount = progress;
            single_bar_text.text = progressAmount(ref progress) + "%";
        }

        // 読み込み率　トータル
        public void SetTotalBarValue(float progress, bool isDownload = false)
        {
            // The fill is updated even while iskosokoso is set; only the download-mode text is
            // skipped then. Download mode shows the single bar's parent and load mode hides it.
            if (progress > 1)
            {
                progress = 1;
            }
            total_bar.fillAmount = progress;

            if (isDownload)
            {
                if (iskosokoso)
                {
                    return;
                }

                total_bar_text.text = "ダウンロード中　" + progressAmount(ref progress) + "%";
                if (!single_bar.transform.parent.gameObject.activeSelf)
                {
                    single_bar.transform.parent.gameObject.SetActive(true);
                }
            }
            else
            {
                total_bar_text.text = "読み込み中　" + progressAmount(ref progress) + "%";
                if (single_bar.transform.parent.gameObject.activeSelf)
                {
                    single_bar.transform.parent.gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Converts a fraction to a percentage with two decimals and turns negatives into 0; e.g.
        /// 0.125 gives "12.50" and -0.1 gives "0.00". The ref argument is not changed.
        /// </summary>
        string progressAmount(ref float _progress)
        {
            float progress_ = _progress * 100;
            if (progress_ <= 0)
            {
                progress_ = 0;
            }
            return progress_.ToString("0.00");
        }

        //---------アセットバンドルのリストを読み込み
        public void LoadAssetBundleList(UnityAction callback, bool newversionDownload = false)
        {
            // Removes files listed as temporary, then rebuilds bundleFilesList from the table. For
            // a new version the cached table is deleted and a download forced. An empty table
            // raises fatal error "00023" and the callback is never called.
            DeleteTemporaryFiles();
            Debug.Log("AssetBundleList 読み込み開始 " + newversionDownload);
            bundleFilesList = new Dictionary<string, string>();
            string filename = "AssetListTableNew";
            if (newversionDownload)
            {
                DeleteFile(filename);
            }

            GetText(filename, (string assetList) =>
            {
                if (string.IsNullOrEmpty(assetList))
                {
                    Debug.LogError("BIGERROR_ AssetListNot Present");
                    ErrorManager.Instance.FatalError("00023", string.Empty);
                    return;
                }
                StartCoroutine(CheckAssetBundleListCor(assetList, callback, newversionDownload));
            }
            , true, true, newversionDownload);

        }


        /// <summary>
        /// Each line reads name,version,option,suffix,size. The list is rebuilt every call and only
        /// filled when newversionDownload is set. Example with stored version 5: "bg_01,7,N,b,120"
        /// queues {"N","b","7","120"}; "y,4,N,b,1" is not queued because 4 is not above 5.
        /// </summary>
        private IEnumerator CheckAssetBundleListCor(string assetList, UnityAction callback, bool newversionDownload = false)
        {
            download_parse_list = new Dictionary<string, string[]>(); // 新規ダウンロード対象リスト
            int actual_version = TotalDataManager.Instance.playerdatamanager.GetDownload_Version();
            string[] data = assetList.Split('\n');
            int null_index = 0; // limit処理用
            // Yields one frame after every limit valid lines (2000, or 250 on Android) to spread
            // parsing over frames.
            int limit = 2000; // limit_num
            if (Util.isAndroid)
            {
                limit = 250;
            }
            for (var i = 0; i < data.Length; i++)
            {
                if (string.IsNullOrEmpty(data[i]))
                {
                    continue;
                }
                string[] items = data[i].Split(',');

                // Lines with three or fewer fields or an empty name are logged and skipped.
                if (items.Length <= 3 || string.IsNullOrEmpty(items[0]))
                {
                    Debug.LogError("ASSET BUNDLE LIST Error , line :" + i);
                    continue;
                }

                null_index++;
                if (null_index > limit) // 上行に空白カウントしてたりでしばらく用に減ってまた来ることもあるだろうけどゆるして
                {
                    null_index = 0;
                    yield return null;
                }

                // Duplicate names are logged and skipped, so the first line for a name wins in
                // both lists.
                if (bundleFilesList.ContainsKey(items[0]))
                {
                    Debug.LogError("DUPLICATE FILE IN ASSET BUNDLE LIST , filename :" + items[0]);
                    continue;
                }
                bundleFilesList.Add(items[0], items[2]); // "filename", "R/N/D/F"

                if (newversionDownload)
                {
                    int item_download_version = 0;
                    if (int.TryParse(items[1], out item_download_version))
                        if (item_download_version > actual_version) // 当該ファイルに最新バージョンが記載されているか最初の時
                        {
                            // R entries are left out of the queue when the stored version is below
                            // zero or the file is not cached; e.g. "x,7,R,b,3" with no cached x is
                            // skipped.
                            if (items[2] == "R" && (actual_version < 0 || !CheckFile(items[0])))
                            {
                                continue;
                            }
                            // Fields are reordered into {option, suffix, version, size}, the
                            // layout StartDownloadFileTuTorial and GetDownloadFileSize read.
                            download_parse_list.Add(items[0], new string[] { items[2], items[3], items[1], items[4] }); // "filename", "R/N/D/F", "t/s/b", version, size
                        }
                }
            }
            if (newversionDownload)
            {
                // Finished files from an interrupted run are dropped before the size is summed, so
                // download_size covers only what remains.
                CheckIfAlreadyDownload();
                GetDownloadFileSize();
            }
            Debug.Log("AssetBundleList LoadSuccess, total files count " + bundleFilesList.Count + "  new Files count : " + download_parse_list.Count);

            callback();
        }
        /// <summary>
        /// Unparsable size fields add 0, since TryParse sets the output to 0 on failure. Example:
        /// sizes "120" and "30" sum to 150, giving 15 after the division by 10.
        /// </summary>
        private void GetDownloadFileSize()
        {
            try
            {
                download_size = 0;
                if (download_parse_list.Count > 0 && !iskosokoso)
                {
                    float bb = 0.0f;
                    foreach (var a in download_parse_list)
                    {
                        float.TryParse(a.Value[3], out bb);
                        download_size += bb;
                    }
                }
                download_size = download_size / 10;

                Debug.LogWarning("TOTAL DOWNLOAD LEnght " + download_size);
            }
            catch (System.Exception e)
            {
                Debug.LogWarning("TOTAL DOWNLOAD LEnght " + e);
            }
        }

        // 端末リソースのバージョンチェック
        public void CheckResourcesVersion(UnityAction<bool> callback)
        {
            // The cached version file is deleted and a fresh copy forced. Each comma-separated
            // entry reads app#resource#apply; the first entry whose app field is "all" or the
            // running app version decides. A resource version above the stored one sets
            // download_new_version and rebuilds the download queue before calling back true;
            // otherwise the callback gets false. Example: "all#12#1.0.0" with stored 10 sets
            // download_new_version to 12.
            DeleteFile("fileVersion" + Util.Platform);

            GetText("fileVersion" + Util.Platform, (string version_file) =>
            {
                if (!string.IsNullOrEmpty(version_file))
                {
                    string[] splits = version_file.Split(',');
                    if (splits != null && splits.Length > 0)
                    {
                        for (int i = 0; i < splits.Length; i++)
                        {
                            if (!string.IsNullOrEmpty(splits[i]))
                            {
                                Debug.Log(splits[i]);
                                string[] subsplits = splits[i].Split('#');
                                if (subsplits.Length > 2)
                                {
                                    Debug.Log(subsplits[0] + " " + subsplits[1] + "  " + subsplits[2]); // all/version#fileversion#apk to update version
                                    if (subsplits[0] == "all" || subsplits[0] == Application.version)
                                    {
                                        int ver = TotalDataManager.Instance.playerdatamanager.GetDownload_Version();
                                        int ver_file = 0;
                                        if (int.TryParse(subsplits[1], out ver_file) && ver < ver_file) // dl済みバージョン　<　ここからダウンロードするバージョン
                                        {
                                            download_new_version = ver_file; // ダウンロード必要リスト
                                            Debug.LogWarning("New Resource version ,  need check files : actual ver: " + ver + "  new ver :" + ver_file);
                                            LoadAssetBundleList(() => callback(true), true);
                                            return;
                                        }
                                        // Only the first matching entry is used; later entries are
                                        // not examined.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                Debug.Log("file_version : going to home");
                callback(false);
            }, true, false, true); // force_download
        }

        // app_v と res_vのチェック。バージョン更新確認ダメならダウンロード
        public void CheckAppVersionAndFileVersion(UnityAction<int> check) // -1 no_update, 0 home, 1 DL 2 URLredirect
        {
            // Same version file and entry format as CheckResourcesVersion. On a product build, a
            // matching entry whose apply field is neither "all" nor the app version stores that
            // value in new_applyversion and reports 2. A newer resource version reports 1 after
            // the download queue is built. Anything else reports -1. Example: entry
            // "1.2.0#15#1.2.0" on app 1.2.0 gives -1 with stored 15 and 1 with stored 14.
            DeleteFile("fileVersion" + Util.Platform);

            GetText("fileVersion" + Util.Platform, (string version_file) =>
            {
                int check_ver = -1;
                if (!string.IsNullOrEmpty(version_file))
                {
                    string[] splits = version_file.Split(',');
                    Debug.Log("file_version length : " + splits.Length + "   " + version_file);
                    if (splits != null && splits.Length > 0)
                    {
                        for (int i = 0; i < splits.Length; i++)
                        {
                            if (!string.IsNullOrEmpty(splits[i]))
                            {
                                string[] subsplits = splits[i].Split('#');
                                if (subsplits.Length > 2)
                                {
                                    if (subsplits[0] == "all" || subsplits[0] == Application.version)
                                    {
                                        if (Application.version != subsplits[2] && subsplits[2] != "all" && Util.isProduct)
                                        {
                                            // アップデートバージョン処理
                                            LoadSceneDataManager.Instance.new_applyversion = subsplits[2];
                                            check_ver = 2;
                                            break;
                                        }

                                        int ver = TotalDataManager.Instance.playerdatamanager.GetDownload_Version();
                                        int ver_file = 0;
                                        if (int.TryParse(subsplits[1], out ver_file) && ver < ver_file) // dl済みバージョン　<　ここからダウンロードするバージョン
                                        {
                                            download_new_version = ver_file; // ダウンロード必要リスト
                                            Debug.LogWarning("New Resource version ,  need check files : actual ver: " + ver + "  new ver :" + ver_file);
                                            check_ver = 1;
                                            LoadAssetBundleList(() => check(check_ver), true);
                                            return;
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                Debug.Log("file_version : going to home");
                check(check_ver);
            }, true, false, true); // force_download
        }

        /// <summary>
        /// Appends the name with no separator, while DeleteTemporaryFiles splits on '#' and skips
        /// the first field, so each name passed here must begin with '#', e.g. "#a" then "#b" gives
        /// "#a#b".
        /// </summary>
        public void AppendFileNeedToBEDeleted(string filename)
        {
            try
            {
                var filepath = NetworkManager.Instance.pathmanager.NetworkGetCachePath() + temporary_files_list_name;
                File.AppendAllText(filepath, filename);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
        private string temporary_files_list_name = "temporary_files.txt";
        /// <summary>
        /// Reads the list from the cache only, without a download, deletes every listed name after
        /// the first '#' field, then deletes the list itself.
        /// </summary>
        private void DeleteTemporaryFiles()
        {
            string text = GetText(temporary_files_list_name, null, false, false);
            if (!string.IsNullOrEmpty(text))
            {
                string[] files = text.Split('#');
                if (files != null && files.Length > 1)
                {
                    for (int i = 1; i < files.Length; i++)
                    {
                        DeleteFile(files[i]);
                    }
                }
            }
            DeleteFile(temporary_files_list_name);
        }


        /// <summary>
        /// After the version check, a newer version (true) already has its queue built, so the
        /// download starts if anything is queued. Otherwise the asset list is reloaded with
        /// newversionDownload false, which leaves download_parse_list empty, so aa starts nothing.
        /// iskosokoso is cleared right after that reload is started, not after it ends.
        /// </summary>
        public void StartBigDownload(bool iskoso)
        {
            iskosokoso = iskoso;
            Debug.LogWarning("starting big download " + iskosokoso);
            // 読み込みの前にバージョン確認
            CheckResourcesVersion(tutorialDown =>
            {
                UnityAction aa =
                 () =>
                 {// ダウンロードリソースがあるなら
                     if (download_parse_list == null || download_parse_list.Count == 0)
                         return;
                     StartCoroutine(BigDownloadCor());
                 };
                if (!tutorialDown)
                {
                    // チュートリアル終了してるレベルなら
                    LoadAssetBundleList(aa, false);
                    iskosokoso = false;
                }
                else
                    aa();
            });
        }
        /// <summary>
        /// Every assignment redraws the total bar in download mode unless iskosokoso is set.
        /// </summary>
        private float total_download_progress
        {
            get { return downloadProgress; }
            set
            {
                downloadProgress = value;
                {
                    if (!iskosokoso)
                        SetTotalBarValue(downloadProgress, true);
                }
            }
        }

        /// <summary>
        /// Needs a non-empty queue, since single_progress is 1 / count; e.g. 40 files give 0.025
        /// per file. Starts one download chain, or three 0.1 seconds apart on iOS devices with more
        /// than 1600 MB of memory, all drawing from the shared queue. The coroutine ends right away
        /// and the chains continue through callbacks.
        /// </summary>
        public IEnumerator BigDownloadCor()
        {
            int total_file_count = download_parse_list.Count;
            total_download_progress = 0f;
            single_progress = 1f / total_file_count;

            TsuikaDoujiDownload();
            yield return new WaitForSeconds(0.1f);
            if (Util.isiOS && SystemInfo.systemMemorySize > 1600)
            {
                TsuikaDoujiDownload();
                yield return new WaitForSeconds(0.1f);
                TsuikaDoujiDownload();
            }
        }

        /// <summary>
        /// Starts one more chain that takes files from the shared queue until it is empty.
        /// </summary>
        public void TsuikaDoujiDownload()
        {
            StartDownloadFileTuTorial();
        }

        // 途中から開始用、チュートリアル進行が進んでるなら最新バージョンだけにする
        private void StartDownloadFileTuTorial() // ダウンロード部
        {
            // Takes the first entry, removes it from the queue and leaves the loop on every path
            // after the removal, so changing the dictionary mid-foreach never reaches the next
            // iteration. Each finished file is appended to the downloaded list, adds
            // single_progress and starts the next, so a chain ends when the queue is empty.
            if (download_parse_list != null && download_parse_list.Count > 0)
            {
                foreach (KeyValuePair<string, string[]> data in download_parse_list)
                {
                    if (data.Key == null)
                    {
                        continue;
                    }
                    string filename = data.Key;
                    string option = data.Value[0]; // R/N/D/F
                    string suffix = data.Value[1]; // ファイルのサフィックス t/s/b
                    string version = data.Value[2]; // new file version
                    download_parse_list.Remove(filename); // ダウンリスト削除

                    Debug.Log("version : " + version);
                    UnityAction<UnityWebRequest> EndSingleDownload = (UnityWebRequest www) =>
                    {
                        // リストに残す
                        try // ダウンロード済みのリストを残しておく
                        {
                            string path = NetworkManager.Instance.pathmanager.NetworkGetCachePath() + downloaded_filelist_name;
                            File.AppendAllText(path, filename + "#");
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("途中ダウンロード済みリスト保存エラー :" + e);
                        }

                        total_download_progress += single_progress;
                        StartDownloadFileTuTorial();
                    };

                    // The cached copy is deleted before anything else, so D and F entries end up
                    // removed from the cache without being downloaded again.
                    DeleteFile(filename); // まずはデリート

                    // D and F entries count as done one frame later through SlowCheck.
                    if ((option == "D" || option == "F")) // リストにあるのに削除予定もしくは初ダウンロードなら
                    {
                        StartCoroutine(SlowCheck(EndSingleDownload));
                        return;
                    }
                    else if (option == "R" && !CheckFile(filename))
                    {
                        StartCoroutine(SlowCheck(EndSingleDownload));
                        return;
                    }
                    Debug.Log("ダウンロード開始 : " + filename);
                    bool savefile = true;
                    bool isAsset = suffix == "b" ? true : false; // bundle or not
                    // Text files are fetched through GetText with a forced download and saved; the
                    // chain advances with a null request.
                    if (suffix == "t") // jsonはロードせずに保存するだけ
                    {
                        GetText(filename, text =>
                        {
                            EndSingleDownload?.Invoke(null);
                        }, saveText: true, force_download: true);
                    }
                    else
                    {
                        // Other suffixes are downloaded and saved; a 404 or empty response still
                        // calls EndSingleDownload with null, so the chain advances, while other
                        // errors wait for a retry.
                        DownloadFile(filename, Util.DownloadURL, EndSingleDownload, savefile, isAsset, true);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Defers one frame so each D/F entry advances the chain from a new coroutine rather than
        /// nesting StartDownloadFileTuTorial calls on one stack.
        /// </summary>
        private IEnumerator SlowCheck(UnityAction<UnityWebRequest> EndSingleDownload)
        {
            yield return null;
            EndSingleDownload(null);
        }


        // 既に途中までダウンロード済みのリストを取ってきて削除
        private void CheckIfAlreadyDownload()
        {
            // The list reads "version#a#b#". If its first field equals download_new_version, the
            // listed names are dropped from the queue; otherwise the file is deleted. Example
            // "12#bg_01#se_02#" with version 12 removes bg_01 and se_02, and the empty last field
            // matches no key. Without a valid list a new one holding just "version#" is written.
            bool file_already_exit = false;
            string _downloaded_list = GetText(downloaded_filelist_name, null, false, false);
            if (!string.IsNullOrEmpty(_downloaded_list))
            {
                string[] dvfs = _downloaded_list.Split('#');
                if (dvfs != null && dvfs.Length > 1)
                {
                    string new_version = download_new_version.ToString();
                    if (dvfs[0] != new_version) // new dirty files info is outdated // バージョンが古ければここ　失敗
                    {
                        Debug.Log("already downloaded version fail " + dvfs[0] + "  " + download_new_version);
                        DeleteFile(downloaded_filelist_name);
                    }
                    else // 内部にバージョンアップ前の新規ファイルの存在をチェックしてリストから削っとく
                    {
                        Debug.Log("already downloaded version success " + dvfs[0] + "  " + download_new_version);
                        file_already_exit = true;
                        for (int i = 1; i < dvfs.Length; i++)
                        {
                            if (download_parse_list.ContainsKey(dvfs[i]))
                                download_parse_list.Remove(dvfs[i]);
                        }
                    }
                }
            }

            if (!file_already_exit) // 書き込み
            {
                WriteAllText(downloaded_filelist_name, download_new_version.ToString() + "#", null);
            }
        }

        /// <summary>
        /// When shown, a canvas with no camera is given Camera.main.
        /// </summary>
        public void ApiShowLoading(bool isActive)
        {
            api_load_img.gameObject.SetActive(isActive);
            if (isActive && api_load_img.worldCamera == null)
            {
                api_load_img.worldCamera = Camera.main;
            }
        }
    }
}
