/*
 * Checks that translations downloaded from Google Sheets reach the database, on the launch scene
 * that LaunchTest sets up. SheetColumn builds the response body for one column, and AddStrings
 * registers English strings in a group ready for translation. The tests pass LanguageImporter two
 * columns, string IDs and translations, then switch languages with Game.SetLanguage and read
 * strings back through Database._GetString. The last test checks that Action_SetLanguage changes
 * the language only when the version allows it, and that the choice is saved to the ini that the
 * next launch reads.
 */
using Xunit;

namespace Tallowmere2.Tests
{
    public class LanguageTests : LaunchTest
    {
        /// <summary>
        /// A column of a Google Sheet as the Sheets API sends it (valueRanges, majorDimension
        /// COLUMNS): one quoted cell a line, each but the last ending in a comma.
        /// </summary>
        static string SheetColumn(string range, params string[] cells)
        {
            // The cells are pasted in without escaping, so they must hold no quote or backslash or
            // the JSON breaks.
            return "{\n  \"spreadsheetId\": \"sheet\",\n  \"valueRanges\": [\n    {\n      \"range\": \"" + range + "\",\n      \"majorDimension\": \"COLUMNS\",\n      \"values\": [\n        [\n          \""
                + string.Join("\",\n          \"", cells) + "\"\n        ]\n      ]\n    }\n  ]\n}\n";
        }

        /// <summary>The database's strings with their English text, in a group ready for translation.</summary>
        static void AddStrings(LaunchScene scene, string groupName, params string[] namesAndEnglish)
        {
            var group = scene.Add<LanguageStringGroup>(groupName);
            group.translationStatus = TranslationStatus.ReadyForTranslation;
            // Arguments come in name and English pairs, so i steps by two; an odd count reads past
            // the end and throws.
            for (int i = 0; i < namesAndEnglish.Length; i += 2)
            {
                var languageString = scene.Add<LanguageString>(namesAndEnglish[i]);
                languageString.transform.SetParent(group.transform);
                languageString.english = namesAndEnglish[i + 1];
                // The ID must be set before it serves as the dictionary key; the lookups below
                // read these strings as Menus_Options, Menus_Back and Menus_Quit.
                languageString.SetStringID();
                scene.db.languageStrings.Add(languageString);
                scene.db.dict_stringIDs_languageStrings.Add(languageString.StringID, languageString);
            }
        }

        [Fact]
        public void DownloadedSheet_GivesItsLanguageItsStrings_WhenThatLanguageIsSet()
        {
            // The ini names the language that the launch sets up for download.
            LaunchScene.WriteIni("LanguageToDownload = French\n");
            var scene = new LaunchScene().Launch();
            AddStrings(scene, "Menus", "Options", "Options", "Back", "Back", "Quit", "Quit");

            LanguageImportResult result = LanguageImporter.ImportNonEnglishStringsFromGoogleSheets(
                SheetColumn("Sheet1!A1:A3", "Menus_Options", "Menus_Back"),
                SheetColumn("Sheet1!C1:C3", "Réglages", "Retour[new_line]arrière"));
            Assert.Equal(LanguageImportResult.ImportedOkay, result);
            Assert.True(scene.db.gameState_downloadingLanguage.HasDownloadedALanguageThisSession);

            scene.game.SetLanguage(scene.french, false);
            Assert.Equal("Réglages", scene.db._GetString("Menus_Options"));
            // The sheet's [new_line] marker comes out as a real line break.
            Assert.Equal("Retour\narrière", scene.db._GetString("Menus_Back"));
            // A string the sheet doesn't have shows in English.
            Assert.Equal("Quit", scene.db._GetString("Menus_Quit"));

            // Switching back to English drops the translations from the lookups.
            scene.game.SetLanguage(scene.english, false);
            Assert.Equal("Options", scene.db._GetString("Menus_Options"));
        }

        [Fact]
        public void Sheet_RowsLineUpByPosition_OnlyStringIDsCount_AndAColumnMismatchKeepsThePreviousImport()
        {
            // The scene is built but not launched, which is enough for the importer's dictionary.
            var scene = new LaunchScene();
            var dict = scene.db.gameState_downloadingLanguage.dict_stringIDs_nonEnglishStrings;

            // Rows that are not string IDs (a note, a lower-case or underscore-less word) are
            // skipped but keep their place, so the rows after them still meet their own strings;
            // of two equal IDs the first is kept.
            Assert.Equal(LanguageImportResult.ImportedOkay, LanguageImporter.ImportNonEnglishStringsFromGoogleSheets(
                SheetColumn("A:A", "Menus_Play", "/Menus_Note", "menus_lower", "Heading", "Menus_Back", "Menus_Play"),
                SheetColumn("C:C", "Jouer", "note", "bas", "titre", "Retour", "Encore")));
            // Only Menus_Play and Menus_Back are kept: the slash, lower-case and underscore-less
            // rows are skipped, and the second Menus_Play, with Encore, is dropped.
            Assert.Equal(2, dict.Count);
            Assert.Equal("Jouer", dict["Menus_Play"]);
            Assert.Equal("Retour", dict["Menus_Back"]);

            // Two IDs against one translation are refused.
            Assert.Equal(LanguageImportResult.ListCountMismatch, LanguageImporter.ImportNonEnglishStringsFromGoogleSheets(
                SheetColumn("A:A", "Menus_Play", "Menus_Back"),
                SheetColumn("C:C", "Spielen")));
            // The refused import leaves the earlier entries in place.
            Assert.Equal("Retour", dict["Menus_Back"]);
        }

        [Fact]
        public void SetLanguageAction_ChangesAndSavesTheLanguage_OnlyWhenTheVersionAllowsIt()
        {
            var scene = new LaunchScene().Launch();
            var action = new Action_SetLanguage(scene.french);

            // The default version does not allow changing the language, so English stays and an
            // alert is raised.
            action.ExecuteAction();
            Assert.Same(scene.english, scene.game.CurrentLanguage);
            Assert.NotNull(scene.game._alertBox.currentAlert);

            scene.app.version.versionStruct.allowChangingLanguage = true;
            action.ExecuteAction();
            Assert.Same(scene.french, scene.game.CurrentLanguage);
            Assert.Contains("Language = French", LaunchScene.ReadIni());
            // A fresh launch reads the saved ini and starts in French.
            var next = new LaunchScene().Launch();
            Assert.Same(next.french, next.game.CurrentLanguage);
        }
    }
}
