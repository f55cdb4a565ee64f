using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// One start of the game, as a new process would have it: the player, the game and its
	/// stand-ins are loaded into a load context of their own, so every static starts fresh.
	/// The host is driven through its own methods; the game's classes are reached by name.
	/// </summary>
	public sealed class GameRun : IDisposable
	{
		private readonly AssemblyLoadContext context;
		public readonly dynamic host;
		public readonly string dataDirectory;

		public GameRun(string dataDirectory = null, bool debug = false, string serverUrl = null)
		{
			this.dataDirectory = dataDirectory ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			string folder = Path.GetDirectoryName(typeof(GameRun).Assembly.Location);
			context = new AssemblyLoadContext("game-" + Guid.NewGuid().ToString("N"), true);
			context.Resolving += (ctx, name) =>
			{
				string file = Path.Combine(folder, name.Name + ".dll");
				return File.Exists(file) ? ctx.LoadFromAssemblyPath(file) : null;
			};
			foreach (string name in new[] { "Assembly-CSharp", "GameServer", "Player" })
			{
				context.LoadFromAssemblyPath(Path.Combine(folder, name + ".dll"));
			}
			host = Activator.CreateInstance(Type("Player.Host"), this.dataDirectory, debug, 0, serverUrl);
			host.Start();
		}

		/// <summary>
		/// From the title to the farm as a player does it: on a first boot the opening picture
		/// story is tapped through, then the sky starts the game.
		/// </summary>
		public void LogIn()
		{
			host.Wait(3f);
			for (int i = 0; i < 20 && host.Find("LayoutRoot/Layout_Kamishibai(Clone)/ClickTarget") != null; i++)
			{
				host.Tap("LayoutRoot/Layout_Kamishibai(Clone)/ClickTarget");
				host.Wait(0.5f);
			}
			host.Wait(2f);
			Assert.True(host.Tap("LayoutRoot/Layout_Title/Sky"));
			host.Wait(30f);
		}

		/// <summary>
		/// A development build's debug room (tab 7, then ButtonDebug): taps each of its buttons,
		/// then the bottom tab given (1 Farm ... 7 Menu).
		/// </summary>
		public void DebugRoom(int thenTab, params string[] buttons)
		{
			Assert.True(host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_7"));
			host.Wait(5f);
			Assert.True(host.Tap("LayoutRoot/Layout_Menu/ButtonDebug"));
			host.Wait(2f);
			foreach (string button in buttons)
			{
				Assert.True(host.Tap("LayoutRoot/Layout_DebugRoom/" + button), button);
				host.Wait(1f);
			}
			Assert.True(host.Tap("LayoutRoot/GlobalLayout/BottomButtons/BottomButton_" + thenTab));
			host.Wait(5f);
		}

		/// <summary>Whether the object at a path from a scene root is there and active.</summary>
		public bool Active(string path)
		{
			var target = host.Find(path);
			return target != null && target.activeInHierarchy;
		}

		/// <summary>The text of the label at a path from a scene root.</summary>
		public string Label(string path)
		{
			return host.Find(path).GetComponent(Type("UILabel")).text;
		}

		/// <summary>The sprite name of the NGUI sprite at a path from a scene root.</summary>
		public string Sprite(string path)
		{
			return host.Find(path).GetComponent(Type("UISprite")).spriteName;
		}

		public string Scene
		{
			get { return (string)Get("UnityEngine.Application", "loadedLevelName"); }
		}

		public Type Type(string fullName)
		{
			foreach (Assembly assembly in context.Assemblies)
			{
				Type type = assembly.GetType(fullName);
				if (type != null) return type;
			}
			throw new ArgumentException("no type " + fullName);
		}

		/// <summary>Calls a static method of the game, such as Call("UserData", "GetGoldCount").</summary>
		public object Call(string typeName, string method, params object[] args)
		{
			foreach (MethodInfo m in Type(typeName).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name == method && m.GetParameters().Length == args.Length) return m.Invoke(null, args);
			}
			throw new ArgumentException("no method " + typeName + "." + method);
		}

		/// <summary>Reads a static field or property of the game.</summary>
		public object Get(string typeName, string member)
		{
			Type type = Type(typeName);
			const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			FieldInfo field = type.GetField(member, flags);
			return field != null ? field.GetValue(null) : type.GetProperty(member, flags).GetValue(null);
		}

		public void Dispose()
		{
			host.Dispose();
			context.Unload();
		}
	}
}
