/*
 * Checks that the over-scene object stays single: a second copy made from the prefab leaves one
 * instance after two frames, and a direct scene load keeps the first instance.
 */
using System.Linq;
using EngineStandIn;
using fentaNor;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("game")]
    public class OverScenesTests
    {
        [Fact]
        public void TheOverSceneObjectIsOneAndOutlivesTheScene()
        {
            Phone.BootNew("Title");
            var first = SingletonMonoBehaviour<OverScenes>.Instance;
            Assert.NotNull(first);

            // A scene started on its own loads the prefab again (ThisSceneStarter): the copy removes itself.
            Object.Instantiate(Resources.Load("OverScenes") as GameObject);
            Host.RunFrames(2);
            Assert.Single(Object.FindObjectsOfType<OverScenes>());

            SceneManagerLoad("Movie");
            Assert.Equal("Movie", Launcher.SceneName);
            // Unity's overloaded null check treats a destroyed object as null, so this also proves
            // the first one survived.
            Assert.True(first != null && first == SingletonMonoBehaviour<OverScenes>.Instance);
        }

        /// <summary>
        /// Changes scenes through Unity's SceneManager alone, bypassing LoadSceneDataManager, then
        /// runs two frames for the load to take effect.
        /// </summary>
        static void SceneManagerLoad(string scene)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
            Host.RunFrames(2);
        }
    }
}
