/*
 * Checks that options and local settings persist across two launches of a fresh LaunchScene, with
 * files written by the game or by the test before launching. Settings kept in the ini are read
 * back and applied to audio, canvas scale and frame rate, while other options go to the binary
 * options file. Broken input falls back to defaults, rejoin info in the ini is written, updated
 * and cleared, and a saved screen resolution is used only when the platform lists it.
 */
using System.IO;
using LiteNetLib.Utils;
using UnityEngine;
using Xunit;

namespace Tallowmere2.Tests
{
    public class OptionsTests : LaunchTest
    {
        /// <summary>
        /// The binary options file sits beside the ini in Unity's persistent data folder, and the
        /// second test writes it by hand.
        /// </summary>
        static string OptionsFilePath => Path.Combine(Application.persistentDataPath, "Options.t2");

        [Fact]
        public void Options_ChangedInGame_AreSavedAndAppliedAgainAtTheNextLaunch()
        {
            LaunchScene.WriteIni("Language = English\n");
            var first = new LaunchScene().Launch();
            // Each value is set on the first scene only; the asserts read it from a second launch,
            // so they pass only if saving reached disk.
            first.musicVolume.SetByte(7, true);
            first.uiScale.SetByte(150, true);
            first.targetFramerate.SetInt(30, true);
            first.quickHealThreshold.SetByte(40, true);
            Assert.True(System.IO.File.Exists(OptionsFilePath));

            var second = new LaunchScene().Launch();
            // Kept in the ini and applied as they are read back...
            Assert.Equal(7, second.musicVolume.ByteAmount);
            // A stored volume of 7 comes back as an audio volume of 0.7, so the byte holds tenths.
            Assert.Equal(0.7f, second.game.musicPlayer.audioSource.volume, 3);
            // In the same way, a UI scale byte of 150 becomes a canvas scale factor of 1.5.
            Assert.Equal(1.5f, second.game.canvasScalers[0].scaleFactor, 3);
            Assert.Equal(30, Application.targetFrameRate);
            // ...and kept in the options file.
            Assert.Equal(40, second.quickHealThreshold.ByteAmount);
        }

        [Fact]
        public void Options_MissingOrMalformedFiles_FallBackToTheDefaults()
        {
            // No files at all: every option keeps its default.
            var fresh = new LaunchScene().Launch();
            // With no ini on disk the settings keep no ini at all rather than an empty one.
            Assert.Null(fresh.app.localSettings.Ini);
            Assert.Equal(100, fresh.uiScale.ByteAmount);
            Assert.Equal(75, fresh.quickHealThreshold.ByteAmount);

            // Lines that are not "key = value" are skipped and the keys after them still read; a
            // heartbeat that is not JSON is dropped. An options file that names an option this
            // game doesn't have stops there, so the options after it keep their defaults.
            LaunchScene.WriteIni("this line is noise\n[Section]\n; MusicVolume = 1\nUIScale\nCurrentOnlineGame_Info = {not json\nMusicVolume = 9\n");
            var writer = new NetDataWriter();
            writer.Put((ushort)60000);
            writer.Put((ushort)OptionID.QuickHeal_ShowButton_HealthPercentageThreshold);
            writer.Put((byte)4);
            writer.Put((byte)40);
            writer.Put(byte.MaxValue);
            writer.Put((ushort)OptionID.STOP);
            System.IO.File.WriteAllBytes(OptionsFilePath, writer.CopyData());

            var scene = new LaunchScene().Launch();
            Assert.Equal(9, scene.musicVolume.ByteAmount);
            Assert.Equal(100, scene.uiScale.ByteAmount);
            Assert.Null(scene.app.localSettings.currentOnlineGame_heartbeat);
            // Still 75, so the quick-heal entry written after the unknown ID was never read.
            Assert.Equal(75, scene.quickHealThreshold.ByteAmount);
        }

        [Fact]
        public void LocalSettings_RejoinInfo_IsWrittenReadBackAndCleared()
        {
            LaunchScene.WriteIni("CurrentOnlineGame_Info = {\"name\":\"Crypt\",\"netID\":12}\nCurrentOnlineGame_SessionID = 345\nForceLocalhost = true\n");
            var first = new LaunchScene().Launch();
            LocalSettings settings = first.app.localSettings;
            Assert.Equal("Crypt", settings.currentOnlineGame_heartbeat.name);
            Assert.Equal(345, settings.currentOnlineGame_sessionID);

            // Rewrites the rejoin info with the dungeon marked as begun; the relaunch shows that
            // netID 12 and session 345 are kept beside the new flag.
            settings.UpdateIniFile_OnlineDungeonHasBegun();
            settings = new LaunchScene().Launch().app.localSettings;
            Assert.Equal(12, settings.currentOnlineGame_heartbeat.netID);
            Assert.Equal(1, settings.currentOnlineGame_heartbeat.dungeonHasBegun);
            Assert.Equal(345, settings.currentOnlineGame_sessionID);

            settings.ClearRejoinGameStuff();
            // Every CurrentOnlineGame key is gone from the ini text, not just emptied.
            Assert.DoesNotContain("CurrentOnlineGame", LaunchScene.ReadIni());
            settings = new LaunchScene().Launch().app.localSettings;
            Assert.Null(settings.currentOnlineGame_heartbeat);
            Assert.Equal(0, settings.currentOnlineGame_sessionID);
            // ForceLocalhost survives the clear, so only the rejoin keys are removed.
            Assert.True(settings.forceLocalhost);
        }

        [Fact]
        public void ScreenResolution_FromTheIni_IsUsedOnlyWhenThePlatformListsIt()
        {
            LaunchScene.WriteIni("ScreenResolution_Width = 1280\nScreenResolution_Height = 720\n");
            new LaunchScene().Launch();
            Assert.Equal(1280, Screen.width);
            Assert.Equal(720, Screen.height);

            // Not listed (say, from another monitor): the platform's best one is picked and saved.
            LaunchScene.WriteIni("ScreenResolution_Width = 1000\nScreenResolution_Height = 700\n");
            var scene = new LaunchScene().Launch();
            // The 1000 by 700 entry is replaced, and the replacement is written back to the ini as
            // well as applied.
            Assert.Equal(1920, Screen.width);
            Assert.Equal(1080, scene.app.localSettings.screenResolution_height);
            Assert.Contains("ScreenResolution_Width = 1920", LaunchScene.ReadIni());
        }
    }
}
