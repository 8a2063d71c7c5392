/*
 * Supplies the user-visible texts of a measuring-instrument application (menu captions, panel
 * titles, combo box item lists, button captions, status messages and preference labels) in the
 * language currently selected. Each static property reads AppMainForm.AppLanguage at the moment it
 * is read and switches on it. English and Bulgarian get their own literal, and any other value
 * falls to a default branch that repeats the English literal. Nothing is cached, so a language
 * change shows up only in texts read after it; text already copied into a control keeps the old
 * words until it is assigned again. Array properties build a fresh array on every read, and their
 * element order is shared across all branches.
 */
using System;
using System.Windows.Forms;

namespace IXVOTIX
{
    /// <summary>
    /// The class is static and holds no fields, only get-only properties, so it cannot be
    /// instantiated and has no state to reset. Adding a language value means adding a case to every
    /// property here. Until that is done the new value reaches each default branch and shows
    /// English text. Because every default repeats its English case word for word, an edit to an
    /// English literal has to be made twice in the same property, or English users and users of an
    /// unlisted language will see different text.
    /// </summary>
    public static class AppStrings
    {
        /// <summary>
        /// Message for the case where no device is found. It is worded as a finished sentence with
        /// a full stop, so it can be shown on its own without anything added. The switch runs when
        /// the property is read, so the words follow the language set at that moment, not the
        /// language set when the program started.
        /// </summary>
        public static String  IoManagerDeviceErrorText        { get { switch (AppMainForm.AppLanguage)  {
                                                                                                           case Language.English:    return "Device not found."; 
                                                                                                           case Language.Bulgarian:  return "Устройството не е намерено."; 
                                                                                                            default: return "Device not found."; } } }

        /// <summary>
        /// The English and Bulgarian texts both pair the problem with the action the user should
        /// take (reinsert the cable). Any new translation added here needs to carry both halves for
        /// the message to stay useful on its own.
        /// </summary>
        public static String  IoManagerUsbErrorText           { get { switch (AppMainForm.AppLanguage)  {
                                                                                                           case Language.English:    return "USB communication problem. Reinsert the USB cable."; 
                                                                                                           case Language.Bulgarian:  return "Проблем при USB комуникацията. Включете наново USB кабела."; 
                                                                                                            default: return "USB communication problem. Reinsert the USB cable."; } } }


        /// <summary>
        /// A short upper-case marker. The Bulgarian branch uses Cyrillic letters, so code that
        /// measures or lays out this text should not assume Latin glyph widths. For example, "ДЕМО"
        /// and "DEMO" have the same letter count but are rendered with different characters.
        /// </summary>
        public static String  DemoText            { get { switch (AppMainForm.AppLanguage)  {  
                                                                                               case Language.English:    return "DEMO"; 
                                                                                               case Language.Bulgarian:  return "ДЕМО"; 
                                                                                                default: return "DEMO"; } } }



        // Main Menu

        public static String  MenuStripDeviceStatusText       { get { switch (AppMainForm.AppLanguage)  {
                                                                                                           // The getter for MenuStripDeviceStatusText starts
                                                                                                           // here. All three branches state only the
                                                                                                           // not-connected condition in capitals with an
                                                                                                           // exclamation mark. This property has no wording for
                                                                                                           // a connected state, so whatever displays it has to
                                                                                                           // hide or replace it once a device is present.
                                                                                                           case Language.English:    return "DEVICE IS NOT CONNECTED!";
                                                                                                           case Language.Bulgarian:  return "УСТРОЙСТВОТО НЕ Е СВЪРЗАНО!"; 
                                                                                                           default: return "DEVICE IS NOT CONNECTED!"; } } }

        public static String  MenuStripFileText               { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                           // When this text is used as a Windows Forms menu
                                                                                                           // caption, the ampersand is not drawn; it underlines
                                                                                                           // the next character and makes it the Alt access
                                                                                                           // key. So "&File" gives Alt+F and "&Файл" gives the
                                                                                                           // Cyrillic Ф, and the shortcut letter changes with
                                                                                                           // the language. Only six captions here carry an
                                                                                                           // ampersand: File, Modes, Automotive, Tools,
                                                                                                           // Settings and Help. A caption that needs a literal
                                                                                                           // ampersand would have to write it doubled.
                                                                                                           case Language.English:    return "&File"; 
                                                                                                           case Language.Bulgarian:  return "&Файл"; 
                                                                                                            default: return "&File"; } } }

        public static String  MenuStripFileSaveScreenText     { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                           // The trailing ellipsis is part of each literal,
                                                                                                           // including the Bulgarian one. It follows the usual
                                                                                                           // menu convention for a command that asks for more
                                                                                                           // input, such as a file name, before acting. The
                                                                                                           // ellipsis has to be kept in all three branches so
                                                                                                           // the menu looks the same in every language.
                                                                                                           case Language.English:    return "Save Screen..."; 
                                                                                                           case Language.Bulgarian:  return "Запис екран..."; 
                                                                                                            default: return "Save Screen..."; } } }

        /// <summary>
        /// This is the longer, sentence-style companion of MenuStripFileSaveScreenText. The two are
        /// separate properties, so changing the caption's wording does not change this description;
        /// both need editing together to stay consistent.
        /// </summary>
        public static String  MenuStripFileSaveScreenTtText   { get { switch (AppMainForm.AppLanguage)  {
                                                                                                           case Language.English:    return "Save application screen as an image";
                                                                                                           case Language.Bulgarian:  return "Записва текущия екран на програмата в графичен формат"; 
                                                                                                           default: return "Save application screen as an image"; } } }

        public static String  MenuStripFileExitText           { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                           // Like Save Screen, the caption ends in an ellipsis
                                                                                                           // in both languages, while its companion at
                                                                                                           // MenuStripFileExitTtText carries none.
                                                                                                           case Language.English:    return "Exit..."; 
                                                                                                           case Language.Bulgarian:  return "Изход..."; 
                                                                                                            default: return "Exit..."; } } }

        public static String  MenuStripFileExitTtText         { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                           case Language.English:    return "Application exit"; 
                                                                                                           case Language.Bulgarian:  return "Излизане от програмата"; 
                                                                                                            default: return "Application exit"; } } }

        public static String  MenuStripModesText              { get { switch (AppMainForm.AppLanguage)  {
                                                                                                           // Second of the six ampersand captions. Here the
                                                                                                           // access letter is M in English and Р in Bulgarian,
                                                                                                           // so the keyboard shortcut for this menu differs
                                                                                                           // between the two languages.
                                                                                                           case Language.English:    return "&Modes";
                                                                                                           case Language.Bulgarian:  return "&Режими"; 
                                                                                                           default: return "&Modes"; } } }

        public static String  MenuStripModesOscilloscopeText  { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                           // The caption is a single noun, while
                                                                                                           // MenuStripModesOscilloscopeTtText expands it into a
                                                                                                           // descriptive phrase. This caption/description
                                                                                                           // pattern repeats for Stream, Slow Variable and
                                                                                                           // Multimeter below.
                                                                                                           case Language.English:    return "Oscilloscope"; 
                                                                                                           case Language.Bulgarian:  return "Осцилоскоп"; 
                                                                                                            default: return "Oscilloscope"; } } }

        public static String  MenuStripModesOscilloscopeTtText { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                           case Language.English:    return "Digital storage oscilloscope"; 
                                                                                                           case Language.Bulgarian:  return "Цифров записващ осцилоскоп"; 
                                                                                                            default: return "Digital storage oscilloscope"; } } }

        public static String  MenuStripModesStreamText        { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                           // The Bulgarian literal is an adjective form, and
                                                                                                           // the same word appears capitalised as the panel
                                                                                                           // title in PanelControlStreamTitleText. The two are
                                                                                                           // separate literals, so a change in one is not
                                                                                                           // carried to the other.
                                                                                                           case Language.English:    return "Stream"; 
                                                                                                           case Language.Bulgarian:  return "Поточен"; 
                                                                                                            default: return "Stream"; } } }

        public static String  MenuStripModesStreamTtText      { get { switch (AppMainForm.AppLanguage)  {
                                                                                                           case Language.English:    return "Stream signal";
                                                                                                           case Language.Bulgarian:  return "Поточен сигнал";
                                                                                                            default: return "Stream signal"; } } }

        public static String  MenuStripModesSlowVariableText     { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                           // The menu caption uses a single space, whereas
                                                                                                           // PanelControlSlowVariableTitleText spells the
                                                                                                           // English title with two spaces between the words.
                                                                                                           // The literals are independent, and each keeps its
                                                                                                           // own spacing.
                                                                                                           case Language.English:    return "Slow Variable"; 
                                                                                                           case Language.Bulgarian:  return "Бавнопроменлив"; 
                                                                                                            default: return "Slow Variable"; } } }

        public static String  MenuStripModesSlowVariableTtText   { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                           case Language.English:    return "Slowly varying signal"; 
                                                                                                           case Language.Bulgarian:  return "Бавно променящ се сигнал"; 
                                                                                                            default: return "Slowly varying signal"; } } }

        public static String  MenuStripModesMultimeterText    { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                           // The same words are returned by
                                                                                                           // PreferencesNodeMultimeterText, but the two are
                                                                                                           // separate literals in separate properties. Renaming
                                                                                                           // the mode in one place does not rename it in the
                                                                                                           // other.
                                                                                                           case Language.English:    return "Multimeter"; 
                                                                                                           case Language.Bulgarian:  return "Мултицет"; 
                                                                                                            default: return "Multimeter"; } } }

        public static String  MenuStripModesMultimeterTtText  { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                           case Language.English:    return "Digital multimeter"; 
                                                                                                           case Language.Bulgarian:  return "Цифров мултицет"; 
                                                                                                            default: return "Digital multimeter"; } } }

        public static String  MenuStripAutomotiveText                { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                              // The third ampersand caption. Its access letter is
                                                                                                              // A in English and А (Cyrillic) in Bulgarian. The
                                                                                                              // two look alike but are different characters, so
                                                                                                              // the key that triggers it depends on the keyboard
                                                                                                              // layout in use.
                                                                                                              case Language.English:    return "&Automotive"; 
                                                                                                              case Language.Bulgarian:  return "&Автомобилни"; 
                                                                                                              default: return "&Automotive"; } } }

        public static String  MenuStripAutomotiveSparkscopeText      { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                              // The Bulgarian branch writes the English word in
                                                                                                              // Cyrillic letters rather than translating it. The
                                                                                                              // panel title in PanelControlSparkscopeTitleText
                                                                                                              // does the same in capitals.
                                                                                                              case Language.English:    return "Sparkscope"; 
                                                                                                              case Language.Bulgarian:  return "Спаркскоп"; 
                                                                                                              default: return "Sparkscope"; } } }

        public static String  MenuStripAutomotiveSparkscopeTtText    { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                              // Where the caption is the borrowed word, this
                                                                                                              // companion text gives a plain description instead.
                                                                                                              // The Bulgarian description is longer and more
                                                                                                              // literal than the English one.
                                                                                                              case Language.English:    return "Ignition scope"; 
                                                                                                              case Language.Bulgarian:  return "Осцилоскоп запалителни системи"; 
                                                                                                              default: return "Ignition scope"; } } }

        public static String  MenuStripAutomotiveDistributorText     { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                              case Language.English:    return "Distributor"; 
                                                                                                              case Language.Bulgarian:  return "Дистрибутор"; 
                                                                                                              default: return "Distributor"; } } }

        public static String  MenuStripAutomotiveDistributorTtText   { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                              // Both descriptions name the same ignition
                                                                                                              // arrangement. The Bulgarian wording describes the
                                                                                                              // mechanical distributor by function rather than
                                                                                                              // borrowing the word used in the caption above it.
                                                                                                              case Language.English:    return "Secondary ignition system with mechanical distributor"; 
                                                                                                              case Language.Bulgarian:  return "Вторична запалителна система с механичен разпределител"; 
                                                                                                              default: return "Secondary ignition system with mechanical distributor"; } } }

        public static String  MenuStripAutomotiveWastedSparkText     { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                              // The caption joins the abbreviation and the name
                                                                                                              // with a plain hyphen and single spaces.
                                                                                                              // PanelControlWastedSparkTitleText uses an em dash
                                                                                                              // with two spaces on each side, so the menu and the
                                                                                                              // panel title differ in punctuation on purpose or
                                                                                                              // not, and each has to be edited separately.
                                                                                                              case Language.English:    return "DIS - Wasted Spark"; 
                                                                                                              case Language.Bulgarian:  return "DIS - Халосна искра"; 
                                                                                                              default: return "DIS - Wasted Spark"; } } }

        public static String  MenuStripAutomotiveWastedSparkTtText   { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                              // The Bulgarian text describes the arrangement in
                                                                                                              // terms of coils and plugs instead of repeating the
                                                                                                              // English term. The caption, in contrast, keeps the
                                                                                                              // Latin abbreviation "DIS" in both languages.
                                                                                                              case Language.English:    return "Distributorless secondary ignition system - Wasted Spark"; 
                                                                                                              case Language.Bulgarian:  return "Вторична запалителна система с една бобина на две свещи"; 
                                                                                                              default: return "Distributorless secondary ignition system - Wasted Spark"; } } }

        public static String  MenuStripAutomotiveCoilOnPlugText      { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                              // The Latin abbreviation "DI" is kept unchanged in
                                                                                                              // the Bulgarian branch; only the part after the
                                                                                                              // hyphen is translated.
                                                                                                              case Language.English:    return "DI - Coil-On-Plug"; 
                                                                                                              case Language.Bulgarian:  return "DI - Бобина-свещ";
                                                                                                              default: return "DI - Coil-On-Plug"; } } }

        public static String  MenuStripAutomotiveCoilOnPlugTtText    { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                              case Language.English:    return "Direct secondary ignition system - Coil-On-Plug"; 
                                                                                                              case Language.Bulgarian:  return "Вторична запалителна система с бобина на всяка свещ";
                                                                                                              default: return "Direct secondary ignition system - Coil-On-Plug"; } } }


        public static String  MenuStripToolsText               { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                           // The fourth ampersand caption, with access letter T
                                                                                                           // in English and И in Bulgarian.
                                                                                                           case Language.English:    return "&Tools"; 
                                                                                                           case Language.Bulgarian:  return "&Инструменти"; 
                                                                                                            default: return "&Tools"; } } }

        public static String  MenuStripSettingsText            { get { switch (AppMainForm.AppLanguage)  {  
                                                                                                           // The fifth ampersand caption. Its access key is S
                                                                                                           // in English and Н in Bulgarian.
                                                                                                           case Language.English:    return "&Settings"; 
                                                                                                           case Language.Bulgarian:  return "&Настройки"; 
                                                                                                            default: return "&Settings"; } } }

        public static String  MenuStripSettingsDemoText        { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                           // This menu caption and DemoText are separate
                                                                                                           // properties with different wording and case ("Demo
                                                                                                           // Mode" versus "DEMO"). Reading one does not read or
                                                                                                           // change the other.
                                                                                                           case Language.English:    return "Demo Mode"; 
                                                                                                           case Language.Bulgarian:  return "Демо режим"; 
                                                                                                            default: return "Demo Mode"; } } }

        public static String  MenuStripSettingsLanguageText    { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                           // Each branch names the language selector in its own
                                                                                                           // language. Because the getter itself follows
                                                                                                           // AppLanguage, the caption switches language as soon
                                                                                                           // as the setting changes and the text is read again.
                                                                                                           // A user who picks an unfamiliar language therefore
                                                                                                           // has to find this item by position, not by the
                                                                                                           // word.
                                                                                                           case Language.English:    return "Language";
                                                                                                           case Language.Bulgarian:  return "Език";
                                                                                                            default: return "Language"; } } }

        public static String  MenuStripSettingsPreferencesText { get { switch (AppMainForm.AppLanguage)  {  
                                                                                                           // The trailing ellipsis appears in all three
                                                                                                           // branches, matching the other captions in this
                                                                                                           // class that open a further dialog-like step.
                                                                                                           case Language.English:    return "Preferences..."; 
                                                                                                           case Language.Bulgarian:  return "Предпочитания...";
                                                                                                            default: return "Preferences..."; } } }

        public static String  MenuStripHelpText                { get { switch (AppMainForm.AppLanguage)  {
                                                                                                           // The sixth and last ampersand caption. Its access
                                                                                                           // letter is H in English and П in Bulgarian.
                                                                                                           case Language.English:    return "&Help"; 
                                                                                                           case Language.Bulgarian:  return "&Помощ";
                                                                                                            default: return "&Help"; } } }

        public static String  MenuStripHelpHelpText            { get { switch (AppMainForm.AppLanguage)  {
                                                                                                           // The getter reads AppMainForm.AppName each time and
                                                                                                           // concatenates it before the word, giving "<name>
                                                                                                           // Help" in English. Whatever AppName holds at that
                                                                                                           // moment, including an empty string, is inserted
                                                                                                           // unchanged.
                                                                                                           case Language.English:    return AppMainForm.AppName + " Help";
                                                                                                           case Language.Bulgarian:  return AppMainForm.AppName + " помощ";
                                                                                                            default: return AppMainForm.AppName + " Help"; } } }

        public static String  MenuStripHelpUserManualText      { get { switch (AppMainForm.AppLanguage)  {
                                                                                                           // Unlike the caption above, this text does not
                                                                                                           // include the application name, so it stays the same
                                                                                                           // if AppName changes.
                                                                                                           case Language.English:    return "User Manual";
                                                                                                           case Language.Bulgarian:  return "Ръководство за експлоатация";
                                                                                                           default: return "User Manual"; } } }

        public static String  MenuStripHelpAboutText           { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                           // Builds "About " + name + "..." with the ellipsis
                                                                                                           // after the name. AboutBoxText builds the same
                                                                                                           // prefix and name without the ellipsis. Both read
                                                                                                           // AppName on every access, so they agree as long as
                                                                                                           // the name does not change between the two reads.
                                                                                                           case Language.English:    return "About " + AppMainForm.AppName + "...";
                                                                                                           case Language.Bulgarian:  return "Относно " + AppMainForm.AppName + "...";
                                                                                                            default: return "About " + AppMainForm.AppName + "..."; } } }



        // About Box

        public static String  AboutBoxText                    { get { switch (AppMainForm.AppLanguage)  {
                                                                                                           // The getter for AboutBoxText starts here. It
                                                                                                           // produces the same words as MenuStripHelpAboutText
                                                                                                           // minus the trailing ellipsis, suitable where a
                                                                                                           // title rather than a menu command is needed.
                                                                                                           case Language.English:    return "About " + AppMainForm.AppName; 
                                                                                                           case Language.Bulgarian:  return "Относно " + AppMainForm.AppName;
                                                                                                            default: return "About " + AppMainForm.AppName; } } }

        public static String  AboutBoxVersionText             { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                           // Returns only the word. No version number is
                                                                                                           // produced by this property, so any number has to be
                                                                                                           // appended by the code that reads it.
                                                                                                           case Language.English:    return "Version"; 
                                                                                                           case Language.Bulgarian:  return "Версия"; 
                                                                                                            default: return "Version"; } } }

        public static String  AboutBoxCopyrightText           { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                           // Despite the property name, the text is only an
                                                                                                           // organisation name in each language, with no symbol
                                                                                                           // or year. The same two literals are repeated in
                                                                                                           // StatusBarLogoTtText as separate copies, so
                                                                                                           // changing the name here does not change the status
                                                                                                           // bar text.
                                                                                                           case Language.English:    return "Sample Devices Co.";
                                                                                                           case Language.Bulgarian:  return "Примерни уреди АД";
                                                                                                            default: return "Sample Devices Co."; } } }

        public static String  AboutBoxIdText                  { get { switch (AppMainForm.AppLanguage)  {
                                                                                                           // Each literal ends with a colon followed by two
                                                                                                           // spaces. Appending an identifier directly therefore
                                                                                                           // yields a label, two spaces, then the value.
                                                                                                           // Trimming the literal would make the value run into
                                                                                                           // the colon.
                                                                                                           case Language.English:    return "Device ID:  ";
                                                                                                           case Language.Bulgarian:  return "Сериен ID:  ";
                                                                                                            default: return "Device ID:  "; } } }



        // Main Panel Controls

        public static String  MainPanelCollapseMarkerTtText { get { switch (AppMainForm.AppLanguage)  {
                                                                                                        // The getter for MainPanelCollapseMarkerTtText
                                                                                                        // starts here. The key name F9 is part of the
                                                                                                        // literal in all three branches, so if the shortcut
                                                                                                        // ever changes, the text must be edited in every
                                                                                                        // branch.
                                                                                                        case Language.English:  return "Shows / hides Panel Control  (F9)"; 
                                                                                                        case Language.Bulgarian:  return "Показва / скрива контролния панел  (F9)";
                                                                                                        default: return "Shows / hides Panel Control  (F9)"; } } }

        public static String  PanelGraphicsTriggerMarkerTtText      { get { switch (AppMainForm.AppLanguage)  {
                                                                                                               // Trigger point and trigger level, the next
                                                                                                               // property, are distinct texts for two separate
                                                                                                               // markers; both use the same Bulgarian noun with a
                                                                                                               // different qualifier.
                                                                                                               case Language.English:    return "Trigger point";
                                                                                                               case Language.Bulgarian:  return "Точка на синхронизация"; 
                                                                                                               default: return "Trigger point"; } } }

        public static String  PanelGraphicsTriggerMinorMarkerTtText { get { switch (AppMainForm.AppLanguage)  {  
                                                                                                               // This is the text for the second trigger marker,
                                                                                                               // naming the level as opposed to the point returned
                                                                                                               // by PanelGraphicsTriggerMarkerTtText.
                                                                                                               case Language.English:    return "Trigger level";
                                                                                                               case Language.Bulgarian:  return "Ниво на синхронизация"; 
                                                                                                               default: return "Trigger level"; } } }

        public static String  PanelGraphicsMultimeterChannelText { get { switch (AppMainForm.AppLanguage)  { 
                                                                                                            // A short prefix that ends in a space. Concatenating
                                                                                                            // a following token gives, for example, "ch. " + "A"
                                                                                                            // = "ch. A" in English and "к. A" in Bulgarian. The
                                                                                                            // trailing space belongs to the literal, so callers
                                                                                                            // need not add one.
                                                                                                            case Language.English:    return "ch. ";
                                                                                                            case Language.Bulgarian:  return "к. "; 
                                                                                                            default: return "ch. "; } } }

        public static String  PanelControlOscilloscopeTitleText { get { switch (AppMainForm.AppLanguage)  {  
                                                                                // The panel titles from here through
                                                                                // PanelControlCoilOnPlugTitleText are all upper case
                                                                                // in both languages. They are separate from the
                                                                                // mixed-case menu captions of the same modes.
                                                                                case Language.English:    return "OSCILLOSCOPE"; 
                                                                                case Language.Bulgarian:  return "ОСЦИЛОСКОП";
                                                                                default: return "OSCILLOSCOPE"; } } }

        public static String  PanelControlStreamTitleText       { get { switch (AppMainForm.AppLanguage)  {  
                                                                                case Language.English:    return "STREAM";
                                                                                case Language.Bulgarian:  return "ПОТОЧЕН";
                                                                                default: return "STREAM"; } } }

        public static String  PanelControlSlowVariableTitleText { get { switch (AppMainForm.AppLanguage)  { 
                                                                                // The English literal holds two spaces between the
                                                                                // words, and the default branch repeats that spacing
                                                                                // exactly. The Bulgarian title is a single word, so
                                                                                // the gap exists only in English.
                                                                                case Language.English:    return "SLOW  VARIABLE"; 
                                                                                case Language.Bulgarian:  return "БАВНОПРОМЕНЛИВ"; 
                                                                                default: return "SLOW  VARIABLE"; } } }

        public static String  PanelControlMultimeterTitleText   { get { switch (AppMainForm.AppLanguage)  {  
                                                                                case Language.English:    return "MULTIMETER"; 
                                                                                case Language.Bulgarian:  return "МУЛТИЦЕТ"; 
                                                                                default: return "MULTIMETER"; } } }

        public static String  PanelControlSparkscopeTitleText   { get { switch (AppMainForm.AppLanguage)  { 
                                                                                // Like the menu caption, the Bulgarian title writes
                                                                                // the English word in Cyrillic, here in capitals.
                                                                                case Language.English:    return "SPARKSCOPE";
                                                                                case Language.Bulgarian:  return "СПАРКСКОП";
                                                                                default: return "SPARKSCOPE"; } } }

        public static String  PanelControlDistributorTitleText   { get { switch (AppMainForm.AppLanguage)  {
                                                                                 // The Bulgarian branch keeps the borrowed word in
                                                                                 // Cyrillic capitals rather than translating it.
                                                                                 case Language.English:    return "DISTRIBUTOR";
                                                                                 case Language.Bulgarian:  return "ДИСТРИБУТОР";
                                                                                 default: return "DISTRIBUTOR"; } } }

        public static String  PanelControlIgnitionSignalLabelText { get { switch (AppMainForm.AppLanguage)  {
                                                                                 // The text matches, character for character in both
                                                                                 // languages, the seventh entry (index 6) of
                                                                                 // ChannelPanelSparkscopeCbSignalItemsText. Code that
                                                                                 // compares a selected item with this label relies on
                                                                                 // the two literals staying identical.
                                                                                 case Language.English:    return "Voltage 10000:1 (capacitive)";
                                                                                 case Language.Bulgarian:  return "Напрежение 10000:1 (капац.)";
                                                                                 default: return "Voltage 10000:1 (capacitive)"; } } }

        public static String  PanelControlWastedSparkTitleText  { get { switch (AppMainForm.AppLanguage)  { 
                                                                                // The separator is an em dash with two spaces on
                                                                                // each side. This differs from the hyphen used in
                                                                                // MenuStripAutomotiveWastedSparkText, and each
                                                                                // literal keeps its own punctuation.
                                                                                case Language.English:    return "DIS  —  WASTED SPARK";
                                                                                case Language.Bulgarian:  return "DIS  —  ХАЛОСНА ИСКРА"; 
                                                                                default: return "DIS  —  WASTED SPARK"; } } }

        public static String  PanelControlCoilOnPlugTitleText   { get { switch (AppMainForm.AppLanguage)  { 
                                                                                // Same em-dash layout as the Wasted Spark title. The
                                                                                // Latin abbreviation is kept in the Bulgarian
                                                                                // branch, with only the descriptive part translated.
                                                                                case Language.English:    return "DI  —  COIL-ON-PLUG"; 
                                                                                case Language.Bulgarian:  return "DI  —  БОБИНА-СВЕЩ";
                                                                                default: return "DI  —  COIL-ON-PLUG"; } } }

        public static String  RangePanelTitleText               { get { switch (AppMainForm.AppLanguage)  { 
                                                                                // The three panel section titles (Range, Time,
                                                                                // Trigger) are plain mixed-case words, unlike the
                                                                                // all-caps mode titles above them.
                                                                                case Language.English:    return "Range"; 
                                                                                case Language.Bulgarian:  return "Обхват";
                                                                                default: return "Range"; } } }

        public static String  TimePanelTitleText                { get { switch (AppMainForm.AppLanguage)  { 
                                                                                case Language.English:    return "Time"; 
                                                                                case Language.Bulgarian:  return "Време";
                                                                                default: return "Time"; } } }

        public static String  SynchroPanelTitleText             { get { switch (AppMainForm.AppLanguage)  { 
                                                                                // The English title is "Trigger", while the
                                                                                // Bulgarian word means synchronisation. The same
                                                                                // noun runs through the Bulgarian texts of the
                                                                                // trigger markers and edge hints.
                                                                                case Language.English:    return "Trigger"; 
                                                                                case Language.Bulgarian:  return "Синхронизация";
                                                                                default: return "Trigger"; } } }

        public static String[]  SynchroPanelCbSyncModeText      { get { switch (AppMainForm.AppLanguage)  {
                                                                                // Returns a new three-element array on each read, so
                                                                                // a caller may modify or keep it without affecting
                                                                                // later reads. Position is the only link between
                                                                                // languages: index 0 is Auto/Авто, 1 Free/Свободна,
                                                                                // 2 Single/Единична. Reordering one branch alone
                                                                                // would give the same index different meanings.
                                                                                case Language.English:    return new String [] { "Auto", "Free", "Single" };
                                                                                case Language.Bulgarian:  return new String [] { "Авто", "Свободна", "Единична" };
                                                                                default: return new String [] { "Auto", "Free", "Single" }; } } }

        public static String  SynchroPanelFrontTtText           { get { switch (AppMainForm.AppLanguage)  {
                                                                                // The rising- and falling-edge texts form a pair.
                                                                                // Both Bulgarian versions start with the same noun
                                                                                // and differ only in the edge adjective.
                                                                                case Language.English:    return "Rising edge trigger"; 
                                                                                case Language.Bulgarian:  return "Синхронизация по нарастващ фронт"; 
                                                                                default: return "Rising edge trigger"; } } }

        public static String  SynchroPanelBackTtText            { get { switch (AppMainForm.AppLanguage)  {
                                                                                case Language.English:    return "Falling edge trigger"; 
                                                                                case Language.Bulgarian:  return "Синхронизация по падащ фронт"; 
                                                                                default: return "Falling edge trigger"; } } }

        public static String  SynchroPanelHoldoffText           { get { switch (AppMainForm.AppLanguage)  {
                                                                                // Both holdoff and wait labels end in a colon in
                                                                                // every branch, so a value shown next to them reads
                                                                                // as label followed by setting.
                                                                                case Language.English:    return "Holdoff:";
                                                                                case Language.Bulgarian:  return "Задържане:"; 
                                                                                default: return "Holdoff:"; } } }

        public static String  SynchroPanelWaitText              { get { switch (AppMainForm.AppLanguage)  {
                                                                                // The English label is hyphenated and longer than
                                                                                // the single Bulgarian word, which matters if the
                                                                                // label sits in a fixed-width layout.
                                                                                case Language.English:    return "Wait-before-free:";
                                                                                case Language.Bulgarian:  return "Изчакване:"; 
                                                                                default: return "Wait-before-free:"; } } }

        public static String[]  ChannelPanelStandardCbSignalItemsText{ get { switch (AppMainForm.AppLanguage)  {
                                                                                // Six items in the same order in every branch: three
                                                                                // voltage ratios at indices 0 to 2, then three
                                                                                // current ranges at indices 3 to 5. The current
                                                                                // items keep the units "A", "mV" and "mA" in Latin
                                                                                // letters in the Bulgarian branch, so only the
                                                                                // leading noun changes.
                                                                                case Language.English:    return new String [] { "Voltage 1:1", "Voltage 10:1", "Voltage 20:1", "Current ±20A (1mV / 10mA)", "Current ±60A (1mV / 100mA)", "Current ±600A (1mV / A)" };
                                                                                case Language.Bulgarian:  return new String [] { "Напрежение 1:1", "Напрежение 10:1", "Напрежение 20:1", "Ток ±20A (1mV / 10mA)", "Ток ±60A (1mV / 100mA)", "Ток ±600A (1mV / A)" };
                                                                                default: return new String [] { "Voltage 1:1", "Voltage 10:1", "Voltage 20:1", "Current ±20A (1mV / 10mA)", "Current ±60A (1mV / 100mA)", "Current ±600A (1mV / A)" }; } } }

        public static String[]  ChannelPanelSparkscopeCbSignalItemsText{ get { switch (AppMainForm.AppLanguage)  { 
                                                                                // This array repeats the six items of
                                                                                // ChannelPanelStandardCbSignalItemsText in the same
                                                                                // order and appends a seventh at index 6. Indices 0
                                                                                // to 5 therefore mean the same signal in both lists,
                                                                                // and only this list has index 6. Each read
                                                                                // allocates a new array.
                                                                                case Language.English:    return new String [] { "Voltage 1:1", "Voltage 10:1", "Voltage 20:1", "Current ±20A (1mV / 10mA)", "Current ±60A (1mV / 100mA)", "Current ±600A (1mV / A)", "Voltage 10000:1 (capacitive)" };
                                                                                case Language.Bulgarian:  return new String [] { "Напрежение 1:1", "Напрежение 10:1", "Напрежение 20:1", "Ток ±20A (1mV / 10mA)", "Ток ±60A (1mV / 100mA)", "Ток ±600A (1mV / A)", "Напрежение 10000:1 (капац.)" };
                                                                                default: return new String [] { "Voltage 1:1", "Voltage 10:1", "Voltage 20:1", "Current ±20A (1mV / 10mA)", "Current ±60A (1mV / 100mA)", "Current ±600A (1mV / A)", "Voltage 10000:1 (capacitive)" }; } } }

        public static String  ChannelPanelButtonACDCTtText  { get { switch (AppMainForm.AppLanguage)  {  
                                                                                // The abbreviations AC and DC stay in Latin letters
                                                                                // in the Bulgarian branch; only the word for
                                                                                // coupling is translated.
                                                                                case Language.English:    return "AC / DC coupling"; 
                                                                                case Language.Bulgarian:  return "AC / DC свързване"; 
                                                                                default: return "AC / DC coupling"; } } }

        public static String  ChannelPanelButtonInvertTtText  { get { switch (AppMainForm.AppLanguage)  { 
                                                                                // A single descriptive phrase in each branch, with
                                                                                // no shortcut key named, unlike several of the tool
                                                                                // texts below.
                                                                                case Language.English:    return "Signal inversion"; 
                                                                                case Language.Bulgarian:  return "Обръщане на сигнала"; 
                                                                                default: return "Signal inversion"; } } }




        public static String  PanelToolsButtonStartText            { get { switch (AppMainForm.AppLanguage)  { 
                                                                                  // Start and Stop are separate properties, each a
                                                                                  // single word, so a control that toggles between the
                                                                                  // two states has to read the one matching its
                                                                                  // current state.
                                                                                  case Language.English:    return "Start"; 
                                                                                  case Language.Bulgarian:  return "Старт"; 
                                                                                  default: return "Start"; } } }

        public static String  PanelToolsButtonStopText             { get { switch (AppMainForm.AppLanguage)  { 
                                                                                  case Language.English:    return "Stop"; 
                                                                                  case Language.Bulgarian:  return "Стоп"; 
                                                                                  default: return "Stop"; } } }
        
        public static String  PanelToolsButtonStartStopTtText      { get { switch (AppMainForm.AppLanguage)  { 
                                                                                  // The key name "Space" stays in English in the
                                                                                  // Bulgarian branch, so the key is named the same way
                                                                                  // in both languages.
                                                                                  case Language.English:    return "Start / Stop measurement (Space)"; 
                                                                                  case Language.Bulgarian:  return "Старт / Стоп измерване (Space)"; 
                                                                                  default: return "Start / Stop measurement (Space)"; } } }

        public static String  PanelToolsButtonPhaseTtText          { get { switch (AppMainForm.AppLanguage)  { 
                                                                                  // The degree sign and the key name F2 are part of
                                                                                  // each literal, so both appear identically in every
                                                                                  // language.
                                                                                  case Language.English:    return "720° markers (F2)"; 
                                                                                  case Language.Bulgarian:  return "720° маркери (F2)"; 
                                                                                  default: return "720° markers (F2)"; } } }

        public static String  PanelToolsButtonSaveScreenTtText     { get { switch (AppMainForm.AppLanguage)  { 
                                                                                  // This is different wording from the menu's Save
                                                                                  // Screen texts. The key combination Ctrl+G appears
                                                                                  // only here, and it is the same in both branches.
                                                                                  case Language.English:    return "Save screen (Ctrl+G)"; 
                                                                                  case Language.Bulgarian:  return "Запис екран (Ctrl+G)"; 
                                                                                  default: return "Save screen (Ctrl+G)"; } } }

        public static String  PanelToolsButtonHelpTtText           { get { switch (AppMainForm.AppLanguage)  { 
                                                                                  // F1 is named in this text and again in
                                                                                  // StatusBarHelpText. Both literals would need
                                                                                  // editing if the help key changes.
                                                                                  case Language.English:    return "Help (F1)"; 
                                                                                  case Language.Bulgarian:  return "Помощ (F1)"; 
                                                                                  default: return "Help (F1)"; } } }


        public static String  PanelToolsIgnitionRbParadeTtText     { get { switch (AppMainForm.AppLanguage)  { 
                                                                                  // Parade, Raster and Overlay form a set of three
                                                                                  // texts for the display options of the ignition
                                                                                  // views. Each is a single word in both languages.
                                                                                  case Language.English:    return "Parade"; 
                                                                                  case Language.Bulgarian:  return "Парад"; 
                                                                                  default: return "Parade"; } } }

        public static String  PanelToolsIgnitionRbRasterTtText     { get { switch (AppMainForm.AppLanguage)  { 
                                                                                  case Language.English:    return "Raster"; 
                                                                                  case Language.Bulgarian:  return "Растер"; 
                                                                                  default: return "Raster"; } } }

        public static String  PanelToolsIgnitionRbOverlayTtText    { get { switch (AppMainForm.AppLanguage)  { 
                                                                                  case Language.English:    return "Overlay"; 
                                                                                  case Language.Bulgarian:  return "Наслагване"; 
                                                                                  default: return "Overlay"; } } }

        public static String  PanelToolsIgnitionButtonSingleTtText { get { switch (AppMainForm.AppLanguage)  {
                                                                                  // A single word per language. It is separate from
                                                                                  // the "Single" entry of SynchroPanelCbSyncModeText,
                                                                                  // which uses a different Bulgarian word form
                                                                                  // ("Единична" versus "Единичен").
                                                                                  case Language.English:    return "Single"; 
                                                                                  case Language.Bulgarian:  return "Единичен"; 
                                                                                  default: return "Single"; } } }


        public static String  PanelToolsStreamRbScreensTtText      { get { switch (AppMainForm.AppLanguage)  {
                                                                                  // The two stream options, consecutive screens and
                                                                                  // continuous flow, are described by paired two-word
                                                                                  // phrases in both languages.
                                                                                  case Language.English:    return "Consecutive screens"; 
                                                                                  case Language.Bulgarian:  return "Последователни екрани"; 
                                                                                  default: return "Consecutive screens"; } } }

        public static String  PanelToolsStreamRbFlowTtText         { get { switch (AppMainForm.AppLanguage)  {
                                                                                  case Language.English:    return "Continuous flow"; 
                                                                                  case Language.Bulgarian:  return "Непрекъснат поток"; 
                                                                                  default: return "Continuous flow"; } } }


        public static String  SignalCollectorButtonUndoTtText      { get { switch (AppMainForm.AppLanguage)  {
                                                                                  // Undo and Redo name Page Down and Page Up
                                                                                  // respectively, so undo is bound in the text to the
                                                                                  // key that moves down. The Bulgarian texts describe
                                                                                  // the action as moving back or forward a screen.
                                                                                  case Language.English:    return "Undo screen (Page Down)";
                                                                                  case Language.Bulgarian:  return "Екран назад (Page Down)"; 
                                                                                  default: return "Undo screen (Page Down)"; } } }

        public static String  SignalCollectorButtonRedoTtText      { get { switch (AppMainForm.AppLanguage)  {
                                                                                  case Language.English:    return "Redo screen (Page Up)"; 
                                                                                  case Language.Bulgarian:  return "Екран напред (Page Up)";
                                                                                  default: return "Redo screen (Page Up)"; } } }


        public static String  StatusBarStatusTimerTtText { get { switch (AppMainForm.AppLanguage)  {
                                                                                   // A short label describing the timer field; it
                                                                                   // contains no placeholder for the time value itself.
                                                                                   case Language.English:    return "Measurement time";
                                                                                   case Language.Bulgarian:  return "Време на измерване"; 
                                                                                   default: return "Measurement time"; } } }

        public static String  StatusBarLogoTtText        { get { switch (AppMainForm.AppLanguage)  {  
                                                                                   // These are the same two organisation-name literals
                                                                                   // that AboutBoxCopyrightText returns. They are kept
                                                                                   // as independent copies.
                                                                                   case Language.English:    return "Sample Devices Co.";  
                                                                                   case Language.Bulgarian:  return "Примерни уреди АД";  
                                                                                   default: return "Sample Devices Co."; } } }

        public static String  StatusBarHelpText          { get { switch (AppMainForm.AppLanguage)  {
                                                                                   // A full sentence ending in a full stop. Like the
                                                                                   // tool texts, it names F1 directly.
                                                                                   case Language.English:    return "Press F1 for help.";  
                                                                                   case Language.Bulgarian:  return "За помощ натиснете F1.";  
                                                                                   default: return "Press F1 for help."; } } }

        public static String  StatusBarStartText         { get { switch (AppMainForm.AppLanguage)  {
                                                                                   // Status messages for a running, finished and failed
                                                                                   // measurement. The running text ends in an ellipsis;
                                                                                   // the finished and failed texts end in a full stop.
                                                                                   case Language.English:    return "Measurement running...";
                                                                                   case Language.Bulgarian:  return "Измерване..."; 
                                                                                   default: return "Measurement running..."; } } }

        public static String  StatusBarStopText          { get { switch (AppMainForm.AppLanguage)  {
                                                                                   case Language.English:    return "Measurement finished.";
                                                                                   case Language.Bulgarian:  return "Измерването е преустановено."; 
                                                                                   default: return "Measurement finished."; } } }

        public static String  StatusBarFailText          { get { switch (AppMainForm.AppLanguage)  {
                                                                                   case Language.English:    return "Measurement failed.";
                                                                                   case Language.Bulgarian:  return "Грешка при измерването."; 
                                                                                   default: return "Measurement failed."; } } }





        // Preferences Form

        public static String  PreferencesNodeGraphicsText   { get { switch (AppMainForm.AppLanguage)  {  
                                                                              // The getter for PreferencesNodeGraphicsText starts
                                                                              // here. This one and PreferencesNodeMultimeterText
                                                                              // return single words suitable for short node
                                                                              // labels.
                                                                              case Language.English:    return "Graphics";
                                                                              case Language.Bulgarian:  return "Графика"; 
                                                                              default: return "Graphics"; } } }

        public static String  PreferencesNodeMultimeterText { get { switch (AppMainForm.AppLanguage)  {  
                                                                              case Language.English:    return "Multimeter"; 
                                                                              case Language.Bulgarian:  return "Мултицет";
                                                                              default: return "Multimeter"; } } }

        public static String  PreferencesGbColorsText       { get { switch (AppMainForm.AppLanguage)  {  
                                                                              // Group titles for the preferences page: Colors,
                                                                              // Drawing, Font and Color mode. The Bulgarian word
                                                                              // for Drawing translates more narrowly, as "line".
                                                                              case Language.English:    return "Colors"; 
                                                                              case Language.Bulgarian:  return "Цветове";
                                                                              default: return "Colors"; } } }

        public static String  PreferencesGbDrawingText      { get { switch (AppMainForm.AppLanguage)  {  
                                                                              case Language.English:    return "Drawing";
                                                                              case Language.Bulgarian:  return "Линия";
                                                                              default: return "Drawing"; } } }

        public static String  PreferencesGbFontText         { get { switch (AppMainForm.AppLanguage)  {  
                                                                              case Language.English:    return "Font"; 
                                                                              case Language.Bulgarian:  return "Шрифт";
                                                                              default: return "Font"; } } }

        public static String  PreferencesGbColorModeText    { get { switch (AppMainForm.AppLanguage)  {  
                                                                              case Language.English:    return "Color mode"; 
                                                                              case Language.Bulgarian:  return "Цветен режим";
                                                                              default: return "Color mode"; } } }

        public static String  PreferencesLbChannelAText     { get { switch (AppMainForm.AppLanguage)  {  
                                                                              // Four parallel properties name channels A to D. The
                                                                              // channel letter stays a Latin capital in the
                                                                              // Bulgarian branch, so only the word for channel
                                                                              // changes.
                                                                              case Language.English:    return "Channel A"; 
                                                                              case Language.Bulgarian:  return "Канал A";
                                                                              default: return "Channel A"; } } }

        public static String  PreferencesLbChannelBText     { get { switch (AppMainForm.AppLanguage)  {  
                                                                              case Language.English:    return "Channel B";
                                                                              case Language.Bulgarian:  return "Канал B"; 
                                                                              default: return "Channel B"; } } }

        public static String  PreferencesLbChannelCText     { get { switch (AppMainForm.AppLanguage)  {  
                                                                              case Language.English:    return "Channel C"; 
                                                                              case Language.Bulgarian:  return "Канал C"; 
                                                                              default: return "Channel C"; } } }

        public static String  PreferencesLbChannelDText     { get { switch (AppMainForm.AppLanguage)  {  
                                                                              case Language.English:    return "Channel D";
                                                                              case Language.Bulgarian:  return "Канал D"; 
                                                                              default: return "Channel D"; } } }

        public static String  PreferencesLbSegmentText      { get { switch (AppMainForm.AppLanguage)  {  
                                                                              // The 7-segment and dot-matrix labels are a pair.
                                                                              // The digit and hyphen stay in the Bulgarian
                                                                              // literal, with only the suffix translated.
                                                                              case Language.English:    return "7-segment"; 
                                                                              case Language.Bulgarian:  return "7-сегментен"; 
                                                                              default: return "7-segment"; } } }

        public static String  PreferencesLbMatrixText       { get { switch (AppMainForm.AppLanguage)  {  
                                                                              case Language.English:    return "Dot-matrix"; 
                                                                              case Language.Bulgarian:  return "Матричен"; 
                                                                              default: return "Dot-matrix"; } } }

        /// <summary>
        /// Color and Monochrome form the other pair of labels. Their single-line layout differs
        /// from the rest of the file, but the switch behaves the same.
        /// </summary>
        public static String PreferencesLbColorText        { get { switch (AppMainForm.AppLanguage)  {  case Language.English:    return "Color";
                                                                                              case Language.Bulgarian:  return "Цветен";
                                                                                              default: return "Color"; } } }

        public static String PreferencesLbMonochromeText   { get { switch (AppMainForm.AppLanguage)  {  case Language.English:   return "Monochrome";
                                                                                              case Language.Bulgarian:  return "Монохромен";
                                                                                              default: return "Monochrome"; } } }

        /// <summary>
        /// The Bulgarian branch writes the English word in Cyrillic letters rather than using a
        /// native term.
        /// </summary>
        public static String PreferencesBtResetText        { get { switch (AppMainForm.AppLanguage)  {  case Language.English:    return "Reset";
                                                                                              case Language.Bulgarian:  return "Ресет";
                                                                                              default: return "Reset"; } } }

        /// <summary>
        /// The Bulgarian literal is a three-word phrase and longer than the English one, which
        /// affects fixed-width layouts.
        /// </summary>
        public static String PreferencesLbLineWidthText    { get { switch (AppMainForm.AppLanguage)  {  case Language.English:    return "Line width";
                                                                                              case Language.Bulgarian:  return "Размер на линията";
                                                                                              default: return "Line width"; } } }

        /// <summary>
        /// A single word per language for the cancel button of the preferences form.
        /// </summary>
        public static String PreferencesBtCancelText       { get { switch (AppMainForm.AppLanguage)  {  case Language.English:    return "Cancel";
                                                                                              case Language.Bulgarian:  return "Отмяна";
                                                                                              default: return "Cancel"; } } }

        /// <summary>
        /// Builds "&lt;name&gt; Help" in English, like MenuStripHelpHelpText, reading
        /// AppMainForm.AppName on each access. The two properties produce separate strings from
        /// separate literals.
        /// </summary>
        public static String HelpBoxTitleText          { get { switch (AppMainForm.AppLanguage) { case Language.English:    return AppMainForm.AppName + " Help";
                                                                                                case Language.Bulgarian:  return AppMainForm.AppName + " Помощ";
                                                                                                default: return AppMainForm.AppName + " Help";  } } }


        /// <summary>
        /// Unit text with no leading space or number. The English branch uses the Latin
        /// abbreviation; the Bulgarian branch uses a slash-separated abbreviation. A value shown
        /// before it has to supply its own separator.
        /// </summary>
        public static String IndicatorRPMUnitText      { get { switch (AppMainForm.AppLanguage) { case Language.English:    return "RPM";
                                                                                                case Language.Bulgarian:  return "об/мин";
                                                                                                default: return "RPM";  } } }
    }
}
