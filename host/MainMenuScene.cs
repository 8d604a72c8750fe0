// The main menu scene's panels: start, regions, region info, gallery and options, each button wired to its handler.
using System.Collections.Generic;
using Game;
using UnityEngine;
using static Host.Wiring;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Language codes in the same order as the LanguagePanel field names in MenuPanels. The two
        /// arrays are paired by index, so an entry added to one needs its partner in the other.
        /// </summary>
        static readonly string[] Languages = { "EN", "ES", "DE", "FR", "RU", "JP", "ZH_CN", "ZH_TW", "KR", "PT_BR", "TR", "PL" };

        // The postcards, the gallery's and the expeditions': each unlocked by its save flag, with its own label, paging to its neighbours in the list's order.
        public static PostcardSpecs PostcardSpecs()
        {
            var specs = Asset<PostcardSpecs>("postcardSpecs");
            var save = SaveSpecs();
            var list = specs.GetList();
            for (int i = 0; i < list.Count; i++)
            {
                // n is the id after its first dot. With no dot it is the whole id, since IndexOf
                // gives -1 and the start becomes 0.
                string n = list[i].Id.Substring(list[i].Id.IndexOf('.') + 1);
                // An n that starts with postcard_ reads the SaveSpecs field postacard_ plus the
                // rest, so postcard_a reads postacard_a, while a plain a reads postcard_a. A
                // missing field makes GetField return null and GetValue throw.
                var flag = n.StartsWith("postcard_") ? typeof(SaveSpecs).GetField("postacard_" + n.Substring(9)).GetValue(save) : typeof(SaveSpecs).GetField("postcard_" + n).GetValue(save);
                list[i].unlockedSpec = (BaseSaveBoolSpec)flag;
                // The label is the translation asset postcardLabels. followed by n.
                list[i].labelTran = Asset<Translation>("postcardLabels." + n);
                // Only the first postcard lacks a previous and only the last lacks a next; a
                // single postcard has neither.
                list[i].canSeePrevious = i > 0;
                list[i].canSeeNext = i < list.Count - 1;
            }
            return specs;
        }

        /// <summary>
        /// Builds the gallery and options panels under the canvas, then hands on to RegionPanels
        /// for the rest of the menu.
        /// </summary>
        static void MenuPanels(GameObject canvas, MainMenuLogic logic, MainMenuHub hub)
        {
            // Gallery: a thumb per postcard and the enlarged postcard.
            var gallery = Add<GalleryPanel>(canvas, "GalleryPanel", true);
            Set(logic, "galleryPanel", gallery);
            var thumbs = new List<PostcardThumb>();
            var mainGroup = Child(gallery.gameObject, "MainGroup", true);
            foreach (var spec in hub.postcardSpecs.GetList())
            {
                // thumb is declared before the button so the press lambda can capture it, and it
                // is set right after. Because it lives inside the loop body, each button presses
                // its own thumb.
                PostcardThumb thumb = null;
                // Button names use the spec name after its first dot.
                var button = Button(mainGroup, "Thumb_" + spec.name.Substring(spec.name.IndexOf('.') + 1), () => thumb.PressThumb());
                thumb = button.gameObject.AddComponent<PostcardThumb>();
                Set(thumb, "postcardSpec", spec);
                Set(thumb, "inputListener", button);
                Fill(thumb);
                thumbs.Add(thumb);
            }
            Set(gallery, "mainGroup", mainGroup);
            Set(gallery, "thumbList", thumbs);
            Button(mainGroup, "GalleryIntro", gallery.ShowIntro);
            Button(mainGroup, "GalleryEnding", gallery.ShowEnding);
            Button(mainGroup, "GalleryBack", gallery.PressBack);
            var postcard = Add<PostcardPanel>(gallery.gameObject, "PostcardPanel", true);
            Set(postcard, "galleryPanel", gallery);
            Set(postcard, "postcardLabel", Text(postcard.gameObject, "PostcardLabel"));
            Button(postcard.gameObject, "PostcardBack", postcard.PressBack);
            // The arrows are the buttons, shown where the postcard has a neighbour.
            Set(postcard, "nextArrow", Button(postcard.gameObject, "PostcardNext", postcard.PressNext).gameObject);
            Set(postcard, "previousArrow", Button(postcard.gameObject, "PostcardPrevious", postcard.PressPrevious).gameObject);
            Fill(postcard);
            Set(gallery, "postcardPanel", postcard);

            // Options, with the controls and language panels.
            var options = Add<OptionsPanel>(canvas, "OptionsPanel", true);
            Set(logic, "optionsPanel", options);
            // The fullscreen button gets a MainMenuButton, which is filled before it is handed to
            // the options panel.
            var fullscreen = Button(options.gameObject, "Fullscreen", options.PressFullscreen).gameObject.AddComponent<MainMenuButton>();
            Fill(fullscreen);
            Set(options, "fullscreenButton", fullscreen);
            Set(options, "musicVolumeText", Text(options.gameObject, "MusicVolumeText"));
            Set(options, "soundVolumeText", Text(options.gameObject, "SoundVolumeText"));
            // Up and down pass steps of +1 and -1 to the same handler.
            Button(options.gameObject, "MusicUp", () => options.PressMusic(1));
            Button(options.gameObject, "MusicDown", () => options.PressMusic(-1));
            Button(options.gameObject, "SoundUp", () => options.PressSound(1));
            Button(options.gameObject, "SoundDown", () => options.PressSound(-1));
            Button(options.gameObject, "Controls", options.PressControls);
            Button(options.gameObject, "Language", options.PressLanguage);
            Button(options.gameObject, "Credits", options.PressCredits);
            Button(options.gameObject, "OptionsBack", options.PressBack);
            var controls = Add<ControlsPanel>(options.gameObject, "ControlsPanel", true);
            Set(controls, "optionsPanel", options);
            Button(controls.gameObject, "ControlsBack", controls.PressBack);
            Set(options, "controlsPanel", controls);
            var language = Add<LanguagePanel>(options.gameObject, "LanguagePanel", true);
            Set(language, "optionsPanel", options);
            string[] fields = { "enButton", "esButton", "deButton", "frButton", "ruButton", "jpButton", "zhcnButton", "zhtwButton", "krButton", "ptbrButton", "trButton", "plButton" };
            for (int i = 0; i < Languages.Length; i++)
            {
                // code is copied into a local inside the loop so each lambda keeps its own
                // language. A lambda capturing i would read its final value, 12, which is out of
                // range.
                string code = Languages[i];
                Set(language, fields[i], Button(language.gameObject, "Language_" + code, () => language.SetLanguage(code)));
            }
            Button(language.gameObject, "LanguageBack", language.PressBack);
            Set(options, "languagePanel", language);
            Fill(options);

            // RegionPanels runs last and also sets up the menu camera.
            RegionPanels(canvas, logic, hub);
        }
    }
}
