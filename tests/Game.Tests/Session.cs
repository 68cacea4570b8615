using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // One run of the client from a clean engine, with its own saved settings, against the server stand-in
    // started in this process. The engine and the project keep their state in statics, so tests run one at a time.
    public sealed class Session : IDisposable
    {
        /// <summary>
        /// Null when the session is made with withServer false; Dispose checks for that.
        /// </summary>
        public readonly GameServer.Server Server;

        private readonly StringWriter output = new StringWriter();

        private readonly TextWriter console = Console.Out;

        // What Console.Out writes through: one writer at a time, and Output reads under the same lock.
        private readonly TextWriter synchronizedOutput;

        public Session(bool withServer = true)
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
            Application.dataPath = FindAssets();
            // A new folder for each session, so saved settings never pass from one test to the
            // next; Dispose deletes it.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "GameTests", Guid.NewGuid().ToString("N"));
            Restart();
            if (withServer)
            {
                Server = new GameServer.Server();
                Server.Start();
            }
            // Console.Out is swapped last, after the server has started. Output is still copied to
            // the real console, and the client's threads can write at the same time as the test.
            synchronizedOutput = TextWriter.Synchronized(new Tee(output, console));
            Console.SetOut(synchronizedOutput);
        }

        // A new start of the program (its saved settings stay): the engine and the statics of the last run are gone.
        public void Restart()
        {
            // Player is reset first, so nothing from the last run can refill the statics and
            // queues cleared below.
            Player.Reset();
            BaseGameController.appConfig = null;
            BaseGameController.myPlayer = null;
            BaseGameController.MusicBg = null;
            BaseGameController.popupLoading = null;
            BaseGameController.onChangeScene = false;
            BaseGameController.ListShop.Clear();
            // Every run deals from the same Cards.Shuffled deck.
            GameServer.PhomGame.Deck = GameServer.Cards.Shuffled;
            // the work that the last run's threads handed over to a frame that never came
            Queue<Action> handedOver = (Queue<Action>)typeof(UnityMainThreadDispatcher).GetField("_executionQueue", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Locked on the queue itself, since threads of the last run may still be adding to it.
            lock (handedOver)
            {
                handedOver.Clear();
            }
            lock (GlobalData.ListRespone.SyncRoot)
            {
                GlobalData.ListRespone.Clear();
            }
        }

        // Everything the client printed (Debug.Log) so far.
        public string Output
        {
            get
            {
                lock (synchronizedOutput)
                {
                    return output.ToString();
                }
            }
        }

        public void Dispose()
        {
            // The client stops before the server, so no frame runs against a server that is going
            // away.
            Player.Reset();
            if (Server != null)
            {
                Server.Stop();
            }
            // Restored before the folder is deleted, so nothing written later lands in this
            // session's output.
            Console.SetOut(console);
            // The client may never have written a setting, so the folder may not exist.
            if (Directory.Exists(Application.persistentDataPath))
            {
                Directory.Delete(Application.persistentDataPath, true);
            }
        }

        // Runs frames until the scene is open and has had a few frames.
        public void WaitForScene(string scene)
        {
            // The failure message names the scene actually open, which is usually the clue.
            Assert.True(Player.RunUntil(() => Player.CurrentScene == scene, 15), "scene " + scene + " did not open, still in " + Player.CurrentScene);
            Player.Run(0.2f);
        }

        public void StartAtLogin()
        {
            Player.Start("SplashScene");
            WaitForScene("LoginScene");
        }

        // Registers the account on the server and logs in with it from the start, as a user would.
        public GameServer.Account LogInToHome(string name)
        {
            GameServer.Account account = Server.Accounts.Register(name, "pw");
            StartAtLogin();
            Player.Execute("TxtUserName = " + name);
            Player.Execute("TxtPass = pw");
            Player.Execute("LoginScene LoginAction");
            WaitForScene("HomeScene");
            return account;
        }

        // The text of the open notification dialog, which is then closed as a user would.
        public static string TakeNotification()
        {
            // The dialog can appear a few frames after the action that caused it, so this waits up
            // to 5 before the Find below.
            Assert.True(Player.RunUntil(() => GameObject.Find("PopUpNotification(Clone)/Dialog/contentText") != null, 5), "no notification is open");
            GameObject text = GameObject.Find("PopUpNotification(Clone)/Dialog/contentText");
            string shown = text.GetComponent<Text>().text;
            // The dialog is closed, so a following TakeNotification cannot read this text again.
            text.transform.parent.GetComponent<DialogManager>().btnClose.onClick.Invoke();
            return shown;
        }

        public static T Find<T>(string name)
        {
            GameObject found = GameObject.Find(name);
            Assert.True(found != null, name + " is not in the scene");
            return found.GetComponent<T>();
        }

        private static string FindAssets()
        {
            // Walks up from the build output until a folder holds src/Assets;
            // DirectoryNotFoundException if none does.
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string assets = Path.Combine(dir.FullName, "src", "Assets");
                if (Directory.Exists(assets))
                {
                    return assets;
                }
            }
            throw new DirectoryNotFoundException("src/Assets above " + AppContext.BaseDirectory);
        }

        private sealed class Tee : TextWriter
        {
            private readonly TextWriter first;

            private readonly TextWriter second;

            public Tee(TextWriter first, TextWriter second)
            {
                this.first = first;
                this.second = second;
            }

            public override System.Text.Encoding Encoding
            {
                // The StringWriter's encoding. The console side has its own.
                get { return first.Encoding; }
            }

            /// <summary>
            /// The base TextWriter sends its other Write and WriteLine overloads through these two,
            /// so both writers get every character.
            /// </summary>
            public override void Write(char value)
            {
                first.Write(value);
                second.Write(value);
            }

            public override void Write(string value)
            {
                first.Write(value);
                second.Write(value);
            }
        }
    }
}
