/*
 * Builds in code the shared objects and prefabs the game loads by path, and hands them to
 * EngineHost. Register is the single entry point: it passes one callback that fills the static
 * fields with the temporary saver, both characters' parts, both carousel slots and both clothes
 * materials, then registers four prefab factories under their load paths. Every factory builds new
 * objects each time it runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The project's assets that the code loads by path or that both scenes share: the game
	/// manager with its achievements, the music manager, the shop, the level costs, the temporary
	/// saver and the characters' parts.
	/// </summary>
	public static class Prefabs
	{
		/// <summary>
		/// Assigned only inside the callback handed to EngineHost.Asset, so they stay null until
		/// the host invokes it.
		/// </summary>
		public static TemporarySaver Saver;
		public static CharacterParts MaleParts, FemaleParts;
		public static GameObject MaleCustom, FemaleCustom;
		public static Material MaleMaterial, FemaleMaterial;

		// The in-texture colours a character's clothes are painted with, recoloured per custom.
		public static readonly Color[] ClothesColors = { new Color(1, 0, 0), new Color(0.5f, 0, 0), new Color(0, 0, 1), new Color(0, 0, 0.5f), new Color(0, 1, 0) };

		/// <summary>
		/// Order matters: Parts gives the hair at index i an unlock cost of 500 * i and unlocks
		/// only index 0, so MusicBoyHair is free, RedCap costs 500 and Solder, the twelfth, costs
		/// 5500.
		/// </summary>
		static readonly Hairs[] maleHairs = { Hairs.MusicBoyHair, Hairs.RedCap, Hairs.GasMask, Hairs.CyborgMask, Hairs.GuyFawkesMask, Hairs.Viking, Hairs.Toad, Hairs.Sage, Hairs.Knight, Hairs.BeardedMan, Hairs.Batka, Hairs.Solder };
		/// <summary>
		/// Eleven female hairs, priced the same way: FoxyHair is free and Vampire, at index 10,
		/// costs 5000.
		/// </summary>
		static readonly Hairs[] femaleHairs = { Hairs.FoxyHair, Hairs.YellowHair, Hairs.MarilynMonroe, Hairs.Geisha, Hairs.Queen, Hairs.Cosmonaut, Hairs.Mummy, Hairs.SigarMan, Hairs.Arrow, Hairs.Bandit, Hairs.Vampire };

		public static void Register()
		{
			EngineHost.Asset(() =>
			{
				Saver = Add<TemporarySaver>(Obj("TemporarySaver"));
				MaleParts = Parts("CharacterParts_male", maleHairs);
				FemaleParts = Parts("CharacterParts_female", femaleHairs);
				MaleCustom = Custom("CustomCharacter_male", CharactersName.MusicBoy);
				FemaleCustom = Custom("CustomCharacter_female", CharactersName.FemaleCharacter);
				// Each call paints its own texture and builds its own material, so the male and
				// female materials can be changed apart.
				MaleMaterial = CharacterMaterial();
				FemaleMaterial = CharacterMaterial();
				return Saver;
			});
			EngineHost.RegisterPrefab("GameManager", GameManagerPrefab);
			EngineHost.RegisterPrefab("General/MusicManager", MusicManagerPrefab);
			EngineHost.RegisterPrefab("General/Shop", ShopPrefab);
			EngineHost.RegisterPrefab("General/LevelsCost", () =>
			{
				LevelsCost cost = Add<LevelsCost>(Obj("LevelsCost"));
				// Ten entries rising by 500 from 0, so the first entry is free and the tenth costs
				// 4500.
				cost.Cost = new List<int> { 0, 500, 1000, 1500, 2000, 2500, 3000, 3500, 4000, 4500 };
				return cost.gameObject;
			});
		}

		static GameObject GameManagerPrefab()
		{
			GameManager manager = Add<GameManager>(Obj("GameManager"));
			string[] names = { "FirstLevel", "SecondLevel", "ThirdLevel", "FourthLevel", "FifthLevel", "Lava", "Saws", "Thorns", "360Degrees", "JetpackMaster", "SkateboardMaster", "Sharing", "TheTeam", "EveryoneIsHere" };
			// Ids derive from the name: "Lava" gets "achievement_lava" for Google Play and
			// "com.example.Lava" for the App Store, and "360Degrees" gets
			// "achievement_360degrees".
			manager.achievements = Array.ConvertAll(names, n => new GameManager.Achievement { name = n, GooglePlayId = "achievement_" + n.ToLowerInvariant(), AppStoreId = "com.example." + n });
			return manager.gameObject;
		}

		static GameObject MusicManagerPrefab()
		{
			GameObject go = Obj("MusicManager");
			MusicManager music = Add<MusicManager>(go);
			AudioMixer mixer = new AudioMixer();
			music.MusicGroup = new AudioMixerGroup(mixer);
			music.SFXGroup = new AudioMixerGroup(mixer);
			// One SFX entry per SfxType value, in the enum's order, each with a clip generated
			// from the value's name, so a new enum value gets an entry without changes here.
			music.sfxs = Array.ConvertAll((SfxType[])Enum.GetValues(typeof(SfxType)), t => new SFX { type = t, clip = Beat(t.ToString(), 0.3f, 240) });
			Add<BeatDetector>(go);
			return go;
		}

		static GameObject ShopPrefab()
		{
			GameObject go = Obj("Shop");
			Add<MeshRenderer>(go);
			Add<tk2dSprite>(go);
			Add<BoxCollider2D>(go).size = new Vector2(40, 20);
			Shop shop = Add<Shop>(go);
			Transform t = go.transform;
			shop.CoinsFX = Add<ParticleSystem>(Obj("CoinsFX", t, 0, 0, false));

			shop.window = Obj("ShopWindow", t, 0, 0, false);
			Transform w = shop.window.transform;
			shop.Text_1kCoins = Text("Text_1kCoins", w);
			shop.Text_5kCoins = Text("Text_5kCoins", w);
			shop.Text_15kCoins = Text("Text_15kCoins", w);
			shop.Text_50kCoins = Text("Text_50kCoins", w);
			shop.Text_RemoveAds = Text("Text_RemoveAds", w);
			shop.Text_UnlockCharacters = Text("Text_UnlockCharacters", w);
			// The close button is made first because the same item is passed twice to Controller,
			// ahead of the button list and again as its last entry.
			tk2dUIItem close = Button("CloseShopButton", w, go, "CloseWindow", 6, 4);
			Controller(shop.window, close,
				Button("Buy1kButton", w, go, "Buy1kCoins_Button", -6, 2),
				Button("Buy5kButton", w, go, "Buy5kCoins_Button", -3, 2),
				Button("Buy15kButton", w, go, "Buy15kCoins_Button", 0, 2),
				Button("Buy50kButton", w, go, "Buy50kCoins_Button", 3, 2),
				Button("NoAdsButton", w, go, "RemoveADS_Button", -3, -1),
				Button("UnlockAllButton", w, go, "UnlockCharacters_Button", 0, -1),
				Button("VideoButton", w, go, "ShowRewardedAd_Button", 3, -1),
				Button("RestoreButton", w, go, "RestorePurchases", 0, -3),
				close);

			// A second window with fewer buttons; GUIManager.ShowShopWindow opens window on
			// Android and iPhone and this one on other platforms.
			shop.window_wo_ads = Obj("ShopWindow_wo_ads", t, 0, 0, false);
			Transform n = shop.window_wo_ads.transform;
			shop.Text_1kCoins_tvos = Text("Text_1kCoins_tvos", n);
			shop.Text_5kCoins_tvos = Text("Text_5kCoins_tvos", n);
			shop.Text_15kCoins_tvos = Text("Text_15kCoins_tvos", n);
			shop.Text_50kCoins_tvos = Text("Text_50kCoins_tvos", n);
			shop.Text_UnlockCharacters_tvos = Text("Text_UnlockCharacters_tvos", n);
			tk2dUIItem closeTv = Button("CloseShopButtonTv", n, go, "CloseWindow", 6, 4);
			Controller(shop.window_wo_ads, closeTv,
				Button("Buy1kButtonTv", n, go, "Buy1kCoins_Button", -6, 2),
				Button("UnlockAllButtonTv", n, go, "UnlockCharacters_Button", 0, -1),
				Button("RestoreButtonTv", n, go, "RestorePurchases", 0, -3),
				closeTv);

			shop.RewardWindow = Obj("ShopRewardWindow", t, 0, 0, false);
			// The reward and video-not-available windows get a text and a close button each but no
			// Controller call.
			Text("RewardText", shop.RewardWindow.transform, "+200");
			Button("CloseRewardButton", shop.RewardWindow.transform, go, "CloseRewardWindow");
			shop.VideoNotAvailableWindow = Obj("ShopVideoNotAvailableWindow", t, 0, 0, false);
			Text("VideoText", shop.VideoNotAvailableWindow.transform, "Video not available");
			Button("CloseVideoButton", shop.VideoNotAvailableWindow.transform, go, "HideVideoNotAvaliable");
			return go;
		}

		/// <summary>One part per hair, with its hair and effect objects; the first custom's hair is free.</summary>
		static CharacterParts Parts(string name, Hairs[] hairs)
		{
			// For each hair the loop adds a hair object with a HairSprite child, a CharacterPart
			// and a CustomCharacter at the same index, so parts.parts and parts.customs stay
			// index-aligned.
			CharacterParts parts = Add<CharacterParts>(Obj(name));
			for (int i = 0; i < hairs.Length; i++)
			{
				GameObject hair = Obj(hairs[i].ToString());
				Sprite("HairSprite", hair.transform);
				parts.parts.Add(new CharacterPart { name = hairs[i].ToString(), part = hair, unlockCost = 500 * i, IsUnlocked = i == 0, fx = Obj(hairs[i] + "FX") });
				CustomCharacter custom = new CustomCharacter { hair = hairs[i] };
				// Colours scale with the index and each shadow is half its colour: at i = 2 the
				// shirt is (0.2, 0.2, 0.3) and its shadow (0.1, 0.1, 0.15).
				custom.shirtColor = new Color(0.1f * i, 0.2f, 0.3f);
				custom.shirtShadowColor = new Color(0.05f * i, 0.1f, 0.15f);
				custom.skirtColor = new Color(0.3f, 0.1f * i, 0.2f);
				custom.skirtShadowColor = new Color(0.15f, 0.05f * i, 0.1f);
				custom.TshirtColor = new Color(0.2f, 0.3f, 0.1f * i);
				parts.customs.Add(custom);
			}
			return parts;
		}

		/// <summary>A carousel slot: body, clothes, boots, hair anchor, selection and new icons.</summary>
		static GameObject Custom(string name, CharactersName type)
		{
			GameObject go = Obj(name);
			Transform t = go.transform;
			// The body sprite is created but not stored; the other parts are stored on the
			// SelectableCharacter.
			Sprite("Body", t);
			SelectableCharacter character = Add<SelectableCharacter>(go);
			character.type = type;
			character.shirtSprite = Sprite("Shirt", t);
			character.skirtSprite = Sprite("Skirt", t);
			character.TshirtSprite = Sprite("Tshirt", t);
			character.Boots = Sprite("Boots", t);
			character.anchor = Obj("Anchor", t).transform;
			character.selectIcon = Obj("SelectIcon", t, 0, 0, false);
			character.IsNew = Obj("NewIcon", t, 0, 0, false);
			return go;
		}

		/// <summary>A small texture painted with the clothes colours, transparent around them.</summary>
		static Material CharacterMaterial()
		{
			Texture2D texture = new Texture2D(4, 4);
			for (int x = 0; x < 4; x++)
			{
				for (int y = 0; y < 4; y++)
				{
					// The top row (y = 3) is transparent; every other pixel cycles through
					// ClothesColors by (x + y) % 5, e.g. (3, 2) gives red and (2, 1) gives (0, 0,
					// 0.5).
					texture.SetPixel(x, y, y == 3 ? Color.clear : ClothesColors[(x + y) % ClothesColors.Length]);
				}
			}
			texture.Apply();
			Material material = new Material();
			material.SetTexture("_MainTex", texture);
			return material;
		}
	}
}
