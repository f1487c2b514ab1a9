/*
 * Base class for the game tests: each test gets a fresh temp directory for saves and routes
 * stderr, where Debug writes, into log, then drives a Game with text commands such as click, drag,
 * set, key and wait. Dispose quits a game that is still running, restores stderr and deletes the
 * directory. Parallel runs are off because Engine.errors, Input, Time, Console.Error and
 * UnityEngine.Random are process-wide statics.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class GameTest : IDisposable
    {
        protected Game game;
        protected string dir = Path.Combine(Path.GetTempPath(), "shop-tests-" + Guid.NewGuid().ToString("N"));
        protected StringWriter log = new StringWriter();
        readonly TextWriter stderr = Console.Error;

        protected GameTest() { Directory.CreateDirectory(dir); Console.SetError(log); }

        public void Dispose()
        {
            // A test that already ended the game, for example by clicking Quit, is not sent quit
            // again.
            if (game != null && !game.ended) game.Run("quit");
            Console.SetError(stderr);
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        protected Scene S => game.scene;

        protected Game Start(int seed = 1)
        {
            // Seeded before the Game is built so the random draws repeat for a given seed.
            UnityEngine.Random.InitState(seed);
            game = new Game(dir, new StringWriter());
            return game;
        }

        protected Game Play(int seed = 1)
        {
            Start(seed);
            Run("click Continue");
            return game;
        }

        /// <summary>
        /// Quitting writes the save, so the new Game on the same directory loads it; the default
        /// seed 2 differs from Play's 1.
        /// </summary>
        protected Game Restart(int seed = 2)
        {
            game.Run("quit");
            return Start(seed);
        }

        protected void Run(params string[] lines)
        {
            foreach (string line in lines) game.Run(line);
        }

        protected T C<T>(string path) => game.Find(path).GetComponent<T>();
        protected string Text(string path) => C<TMP_Text>(path).text;
        protected bool On(string path) => game.Find(path).activeInHierarchy;
        protected int Children(string path) => game.Find(path).transform.childCount;
        protected ItemDisplay Tile(string path) => C<ItemDisplay>(path);

        /// <summary>Path of the first tile holding item id under a panel.</summary>
        protected string TileOf(string panel, int id) =>
            panel + "/" + Enumerable.Range(0, Children(panel)).First(i => Tile(panel + "/" + i).iItem.id == id);

        /// <summary>The inspector's tempAdd hook: one item of that id into inventory inv (0 miner, 1 storage).</summary>
        protected void Add(int id, int inv = 1, int times = 1)
        {
            Run("set InventoryManager InventoryManager.tempAddId " + id, "set InventoryManager InventoryManager.tempInvNum " + inv);
            // The short wait between sets lets the game act on each tempAdd before it is set True
            // again; Job18 checks the flag is cleared afterwards.
            for (int i = 0; i < times; i++) Run("set InventoryManager InventoryManager.tempAdd True", "wait 0.034");
            Run("wait 0.6");
        }

        protected bool WaitUntil(Func<bool> done, float seconds)
        {
            // Polls every 0.1 s of game time and checks once more after the limit, so a condition
            // met on the last step still passes.
            for (float t = 0; t < seconds; t += 0.1f)
            {
                if (done()) return true;
                game.Wait(0.1f);
            }
            return done();
        }

        protected void NoErrors() => Assert.Empty(Engine.errors);

        protected int Logged(string text) => log.ToString().Split('\n').Count(l => l.Contains(text));
    }
}
