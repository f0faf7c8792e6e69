/// <summary>
/// Returns the on-screen text for menus, dialogs, toasts and end-of-match screens in five
/// languages: DE, EN, ES, FR and PT. Each method uses chains of if checks to map a language value
/// to a fixed string, sometimes together with a second enum value or an isTitle flag. Most methods
/// read the language from objectGame.selectedLangType when they are called, so a change to that
/// selection shows up on the next call. The splash, toast, rate-game and first-time message texts
/// read ObjectLanguageType.GetDeviceLang() instead and ignore the in-game selection. The only state
/// is the game reference, so the methods can be called in any order once the object is constructed.
/// When nothing matches, most methods give English, but some give an empty string, the literal "not
/// found", or a logged English default.
/// </summary>
public class ObjectTranslationManager
{
    /// <summary>
    /// Game object that supplies the selected language and, for getDifficultyName, the selected
    /// difficulty on every call. It is readonly, so it is fixed at construction. Every method that
    /// reads selectedLangType or selectedDiffType dereferences it, so a null here would make those
    /// calls throw.
    /// </summary>
    readonly gameManagerScript objectGame;

    /// <summary>
    /// Only stores the reference and reads nothing from the game. Later changes to the game's
    /// selections are therefore seen by each later call.
    /// </summary>
    public ObjectTranslationManager(gameManagerScript objectGame)
    {
        this.objectGame = objectGame;
    }

    //////// MENU TEXTS ////////
    public string getSplashAnimText()
    {
        // Reads the device language, not objectGame.selectedLangType, so this text does not follow
        // a language picked inside the game.
        ObjectLanguageType lang = ObjectLanguageType.GetDeviceLang();

        // This is the only method in the class that checks the language for null. A null result is
        // replaced by EN, which gives the same "Loading" that the final fallback returns.
        if (lang == null)
        {
            lang = ObjectLanguageType.EN;
        }

        // DE and EN both return the English word "Loading"; only ES, FR and PT have their own
        // word.
        if (lang == ObjectLanguageType.DE)
        {
            return "Loading";
        }
        if (lang == ObjectLanguageType.EN)
        {
            return "Loading";
        }
        if (lang == ObjectLanguageType.ES)
        {
            return "Cargando";
        }
        if (lang == ObjectLanguageType.FR)
        {
            return "Chargement";
        }
        if (lang == ObjectLanguageType.PT)
        {
            return "Carregando";
        }

        // Reached for any language value other than the five checked above.
        return "Loading";
    }

    public string getFirsTimeHardToastText()
    {
        // The drag hint reads the device language like the splash text but has no null check. A
        // value matching none of the five branches falls through to the English line at the end.
        ObjectLanguageType lang = ObjectLanguageType.GetDeviceLang();

        if (lang == ObjectLanguageType.DE)
        {
            return "Ziehen Sie den Bildschirm, um alle Objekte zu sehen.";
        }
        if (lang == ObjectLanguageType.EN)
        {
            return "Drag the screen to see all objects.";
        }
        if (lang == ObjectLanguageType.ES)
        {
            return "Arrastre la pantalla para ver todos los objetos.";
        }
        if (lang == ObjectLanguageType.FR)
        {
            return "Faites glisser l'écran pour voir tous les objets.";
        }
        if (lang == ObjectLanguageType.PT)
        {
            return "Arraste a tela para ver todos os objetos.";
        }

        return "Drag the screen to see all objects.";
    }
    public string getFirsTimeInsaneToastText()
    {
        // Same shape as the drag hint, with zoom added to the text. The English wording ("find
        // hidden objects") differs from the other four ("see all objects") and is repeated as the
        // fallback, so a change to the English text has to be made in both places.
        ObjectLanguageType lang = ObjectLanguageType.GetDeviceLang();

        if (lang == ObjectLanguageType.DE)
        {
            return "Ziehen Sie den Bildschirm und ändern Sie den Zoom, um alle Objekte zu sehen.";
        }
        if (lang == ObjectLanguageType.EN)
        {
            return "Use Drag & Zoom to find hidden objects!";
        }
        if (lang == ObjectLanguageType.ES)
        {
            return "Arrastre la pantalla y cambiar el zoom para ver todos los objetos.";
        }
        if (lang == ObjectLanguageType.FR)
        {
            return "Faites glisser l'écran et modifier le zoom pour voir tous les objets.";
        }
        if (lang == ObjectLanguageType.PT)
        {
            return "Arraste a tela e mude o zoom para ver todos os objetos.";
        }

        return "Use Drag & Zoom to find hidden objects!";
    }


    public string getRateGameText()
    {
        // Body of the rate prompt, read from the device language. getRateGameTitle holds the
        // matching title and uses the same language source, so for a given device setting both
        // come out in the same language.
        ObjectLanguageType lang = ObjectLanguageType.GetDeviceLang();

        if (lang == ObjectLanguageType.DE)
        {
            return "Möchten Sie das Spiel bewerten?";
        }
        if (lang == ObjectLanguageType.EN)
        {
            return "Do you want to rate the game?";
        }
        if (lang == ObjectLanguageType.ES)
        {
            return "¿Quieres calificar el juego?";
        }
        if (lang == ObjectLanguageType.FR)
        {
            return "Voulez-vous évaluer le jeu?";
        }
        if (lang == ObjectLanguageType.PT)
        {
            return "Quer avaliar o jogo?";
        }

        return "Do you want to rate the game?";
    }

    public string getRateGameTitle()
    {
        // English is both the EN branch and the fallback for any other language.
        ObjectLanguageType lang = ObjectLanguageType.GetDeviceLang();

        if (lang == ObjectLanguageType.DE)
        {
            return "Bewerten Sie das Spiel";
        }
        if (lang == ObjectLanguageType.EN)
        {
            return "Rate the game";
        }
        if (lang == ObjectLanguageType.ES)
        {
            return "Valorar el juego";
        }
        if (lang == ObjectLanguageType.FR)
        {
            return "Noter le jeu";
        }
        if (lang == ObjectLanguageType.PT)
        {
            return "Avalie o jogo";
        }

        return "Rate the game";
    }

    public string getDifficultyName()
    {
        // Both selections are read from the game at call time. The labels are one step above the
        // enum names: for EN, VERYEASY shows "EASY", EASY shows "MEDIUM", MEDIUM shows "HARD" and
        // HARD shows "INSANE". A label looked up by enum name alone would therefore be off by one
        // level.
        ObjectLanguageType lang = objectGame.selectedLangType;
        ObjectDifficultyType diff = objectGame.selectedDiffType;

        // Each language block returns only when the difficulty is one of the four listed.
        // Otherwise control leaves the block, passes the remaining language checks without a
        // match, and reaches the log line at the end.
        if (lang == ObjectLanguageType.EN)
        {
            // Example: with EN, VERYEASY returns "EASY"; with PT, the same value returns "FÁCIL".
            if (diff == ObjectDifficultyType.VERYEASY)
            {
                return "EASY";
            }
            if (diff == ObjectDifficultyType.EASY)
            {
                return "MEDIUM";
            }
            if (diff == ObjectDifficultyType.MEDIUM)
            {
                return "HARD";
            }
            if (diff == ObjectDifficultyType.HARD)
            {
                return "INSANE";
            }
        }

        if (lang == ObjectLanguageType.PT)
        {
            if (diff == ObjectDifficultyType.VERYEASY)
            {
                return "FÁCIL";
            }
            if (diff == ObjectDifficultyType.EASY)
            {
                return "MÉDIO";
            }
            if (diff == ObjectDifficultyType.MEDIUM)
            {
                return "DIFÍCIL";
            }
            if (diff == ObjectDifficultyType.HARD)
            {
                return "INSANO";
            }
        }

        // ES shares FÁCIL, DIFÍCIL and INSANO with PT, but its middle label is MEDIO, without the
        // accent PT uses in MÉDIO.
        if (lang == ObjectLanguageType.ES)
        {
            if (diff == ObjectDifficultyType.VERYEASY)
            {
                return "FÁCIL";
            }
            if (diff == ObjectDifficultyType.EASY)
            {
                return "MEDIO";
            }
            if (diff == ObjectDifficultyType.MEDIUM)
            {
                return "DIFÍCIL";
            }
            if (diff == ObjectDifficultyType.HARD)
            {
                return "INSANO";
            }
        }

        if (lang == ObjectLanguageType.FR)
        {
            if (diff == ObjectDifficultyType.VERYEASY)
            {
                return "FACILE";
            }
            if (diff == ObjectDifficultyType.EASY)
            {
                return "MOYENNE";
            }
            if (diff == ObjectDifficultyType.MEDIUM)
            {
                return "DIFFICILE";
            }
            if (diff == ObjectDifficultyType.HARD)
            {
                return "FOU";
            }
        }

        if (lang == ObjectLanguageType.DE)
        {
            if (diff == ObjectDifficultyType.VERYEASY)
            {
                return "LEICHT";
            }
            if (diff == ObjectDifficultyType.EASY)
            {
                return "MITTEL";
            }
            if (diff == ObjectDifficultyType.MEDIUM)
            {
                return "SCHWER";
            }
            if (diff == ObjectDifficultyType.HARD)
            {
                return "VERRÜCKT";
            }
        }

        // Any combination not matched above is logged with both values and answered with the
        // English "EASY", whatever the language.
        UnityEngine.Debug.Log(GetType().Name + " - getDifficultyName: ERROR - Diff / Lang not found: " + diff + " / " + lang);
        return "EASY";
    }

    public string getUnfinishedString()
    {
        // Starts empty, so a language outside the five returns "" rather than an English word.
        // This differs from the Settings, Yes and No getters next to it.
        string text = string.Empty;
        // These are separate ifs, not else-ifs, so every check runs and the last matching one sets
        // the text. Because the five language values differ, at most one of them assigns.
        if (objectGame.selectedLangType == ObjectLanguageType.EN)
        {
            text = "Unfinished";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.PT)
        {
            text = "Inacabado";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.ES)
        {
            text = "Inconcluso";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.FR)
        {
            text = "Inachevé";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.DE)
        {
            text = "Unvollendet";
        }
        return text;
    }

    public string getSettingsTitleString()
    {
        // Starts as the English title, so an unmatched language keeps "Settings"; the EN branch
        // assigns the same value again.
        string text = "Settings";
        if (objectGame.selectedLangType == ObjectLanguageType.EN)
        {
            text = "Settings";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.PT)
        {
            text = "Ajustes";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.ES)
        {
            text = "Ajustes";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.FR)
        {
            text = "Réglages";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.DE)
        {
            text = "Einstellungen";
        }
        return text;
    }

    public string getYesString()
    {
        // Follows the same pattern: the English default is set first, and each language check may
        // overwrite it.
        string text = "YES";
        if (objectGame.selectedLangType == ObjectLanguageType.EN)
        {
            text = "YES";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.PT)
        {
            text = "SIM";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.ES)
        {
            text = "SÍ";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.FR)
        {
            text = "OUI";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.DE)
        {
            text = "JA";
        }
        return text;
    }

    public string getNoString()
    {
        // ES keeps "NO", the same as the English default, so only PT, FR and DE change the text.
        string text = "NO";
        if (objectGame.selectedLangType == ObjectLanguageType.EN)
        {
            text = "NO";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.PT)
        {
            text = "NÃO";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.ES)
        {
            text = "NO";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.FR)
        {
            text = "NON";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.DE)
        {
            text = "NEIN";
        }
        return text;
    }

    public string getSettingsTextString(ObjectSettingType setting)
    {
        // Three setting values are handled for each language. An unmatched setting, or a language
        // outside the five, returns the literal "not found" without any log, and that literal is
        // what a caller receives.
        ObjectLanguageType lang = objectGame.selectedLangType;

        // Inside a language block an unmatched setting drops out. None of the later language
        // checks can match, so control ends at "not found".
        if (lang == ObjectLanguageType.EN)
        {
            if (setting == ObjectSettingType.SHAKE_OBJECT)
            {
                return "Shake objects";
            }
            if (setting == ObjectSettingType.SCREEN_AUTOROTATE)
            {
                return "Screen rotation";
            }
            if (setting == ObjectSettingType.ALWAYS_PLAY_ELEMENT_NAME)
            {
                return "Always speak object name";
            }
        }
        if (lang == ObjectLanguageType.PT)
        {
            if (setting == ObjectSettingType.SHAKE_OBJECT)
            {
                return "Agitar objetos";
            }
            if (setting == ObjectSettingType.SCREEN_AUTOROTATE)
            {
                return "Rotação de tela";
            }
            if (setting == ObjectSettingType.ALWAYS_PLAY_ELEMENT_NAME)
            {
                return "Sempre falar nome dos objetos";
            }
        }
        if (lang == ObjectLanguageType.ES)
        {
            if (setting == ObjectSettingType.SHAKE_OBJECT)
            {
                return "Agitar objetos";
            }
            if (setting == ObjectSettingType.SCREEN_AUTOROTATE)
            {
                return "Rotar pantalla";
            }
            if (setting == ObjectSettingType.ALWAYS_PLAY_ELEMENT_NAME)
            {
                return "Siempre hable el nombre de los objetos";
            }
        }
        if (lang == ObjectLanguageType.FR)
        {
            if (setting == ObjectSettingType.SHAKE_OBJECT)
            {
                return "Secousse des objets";
            }
            if (setting == ObjectSettingType.SCREEN_AUTOROTATE)
            {
                return "Rotation écran";
            }
            if (setting == ObjectSettingType.ALWAYS_PLAY_ELEMENT_NAME)
            {
                return "Toujours parler le nom des objets";
            }
        }
        if (lang == ObjectLanguageType.DE)
        {
            if (setting == ObjectSettingType.SHAKE_OBJECT)
            {
                return "Objekte schütteln";
            }
            if (setting == ObjectSettingType.SCREEN_AUTOROTATE)
            {
                return "Bildschirm drehen";
            }
            if (setting == ObjectSettingType.ALWAYS_PLAY_ELEMENT_NAME)
            {
                return "Sprechen Sie immer den Objektnamen";
            }
        }

        return "not found";
    }

    public string getSystemDisabledRotationString()
	{
        // Text for screen rotation being turned off on the device. English is set up front and is
        // kept for any unmatched language.
        string text = "Rotation is locked on the device. Please enable it and try again.";
        if (objectGame.selectedLangType == ObjectLanguageType.EN)
        {
            text = "Rotation is locked on the device. Please enable it and try again.";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.PT)
        {
            text = "Rotação desativada no aparelho. Por favor, habilite e tente novamente.";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.ES)
        {
            text = "Rotar pantalla desactivado en el dispositivo. Habilítela e inténtelo de nuevo.";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.FR)
        {
            text = "La rotation de l'écran est désactivée sur l'appareil. Allumez-le et réessayez.";
        }
        if (objectGame.selectedLangType == ObjectLanguageType.DE)
        {
            text = "Drehen Sie den Bildschirm auf dem Gerät deaktiviert. Aktiviere es und versuche es nochmal.";
        }
        return text;
    }

    public string getContinueMatchText(bool isTitle)
	{
        // isTitle chooses between the short title and the longer question of the same prompt. Both
        // come from the same language branch.
        ObjectLanguageType lang = objectGame.selectedLangType;

        // The branches run EN, PT, DE, FR, ES. Each branch returns, so this order does not affect
        // the result.
        if(lang == ObjectLanguageType.EN)
		{
            if(isTitle)
			{
                return "Keep playing";
			}
            return "Do you want to continue playing until you find all the objects?";
		}
        if (lang == ObjectLanguageType.PT)
        {
            if (isTitle)
            {
                return "Continuar Jogando";
            }
            // The PT body says "itens" where the other languages talk about objects.
            return "Deseja continuar jogando ate achar todos os itens?";
        }
        if (lang == ObjectLanguageType.DE)
        {
            if (isTitle)
            {
                return "Weiterspielen";
            }
            return "Möchtest du weiterspielen bis du alle Objekte gefunden hast?";
        }
        if (lang == ObjectLanguageType.FR)
        {
            if (isTitle)
            {
                return "Continuez de jouer";
            }
            return "Voulez-vous continuer à jouer jusqu'à ce que vous trouviez tous les objets?";
        }
        if (lang == ObjectLanguageType.ES)
        {
            if (isTitle)
            {
                return "Sigue jugando";
            }
            return "¿Quieres seguir jugando hasta que encuentres todos los objetos?";
        }
        // EN (DEFAULT)
        if (isTitle)
        {
            // Fallback for unmatched languages. The title matches the EN branch, but the body
            // below ends in "items" where the EN branch says "objects".
            return "Keep playing";
        }
        return "Do you want to continue playing until you find all the items?";

    }

    public string getShopTitle()
	{
        // Store title from the selected language. DE returns the English word "Shop", the same as
        // EN and the fallback.
        ObjectLanguageType lang = objectGame.selectedLangType;

        if (lang == ObjectLanguageType.DE)
        {
            return "Shop";
        }
        if (lang == ObjectLanguageType.EN)
        {
            return "Shop";
        }
        if (lang == ObjectLanguageType.ES)
        {
            return "Tienda";
        }
        if (lang == ObjectLanguageType.FR)
        {
            return "Magasin";
        }
        if (lang == ObjectLanguageType.PT)
        {
            return "Loja";
        }

        return "Shop";
    }

    public string getBuyAllText()
    {
        // Label for buying everything at once. Unmatched languages get "Buy All".
        ObjectLanguageType lang = objectGame.selectedLangType;

        if (lang == ObjectLanguageType.DE)
        {
            return "Alles Kaufen";
        }
        if (lang == ObjectLanguageType.EN)
        {
            return "Buy All";
        }
        if (lang == ObjectLanguageType.ES)
        {
            return "Comprar Todo";
        }
        if (lang == ObjectLanguageType.FR)
        {
            return "Acheter Tous";
        }
        if (lang == ObjectLanguageType.PT)
        {
            return "Comprar Todos";
        }

        return "Buy All";
    }



    public string getBuyBtnText()
    {
        // Label for a single purchase. PT and ES share "Comprar", and unmatched languages get
        // "Buy".
        ObjectLanguageType lang = objectGame.selectedLangType;

        if (lang == ObjectLanguageType.EN)
        {
            return "Buy";
        }
        if (lang == ObjectLanguageType.PT)
        {
            return "Comprar";
        }
        if (lang == ObjectLanguageType.DE)
        {
            return "Kaufen";
        }
        if (lang == ObjectLanguageType.ES)
        {
            return "Comprar";
        }
        if (lang == ObjectLanguageType.FR)
        {
            return "Acheter";
        }

        return "Buy";
    }

    public string getNoStarsErrorText()
    {
        // Text saying there are not enough stars. English is both the EN branch and the fallback.
        ObjectLanguageType lang = objectGame.selectedLangType;

        if (lang == ObjectLanguageType.EN)
        {
            return "You don't have enough stars!";
        }
        if (lang == ObjectLanguageType.PT)
        {
            return "Não possui estrelas suficientes.";
        }
        if (lang == ObjectLanguageType.DE)
        {
            return "Du hast nicht genügend Sterne!";
        }
        if (lang == ObjectLanguageType.ES)
        {
            return "¡No tienes las suficientes estrellas!";
        }
        if (lang == ObjectLanguageType.FR)
        {
            return "Vous n'avez pas assez d'étoiles!";
        }

        return "You don't have enough stars!";
    }


    public string getBuyPrizeErrorText()
    {
        // Text for a purchase that could not be completed. It follows the same
        // one-return-per-language pattern, with English as the fallback.
        ObjectLanguageType lang = objectGame.selectedLangType;

        if (lang == ObjectLanguageType.EN)
        {
            return "Could not complete purchase, please try again later.";
        }
        if (lang == ObjectLanguageType.PT)
        {
            return "Não foi possível efetuar a compra. Tente novamente mais tarde.";
        }
        if (lang == ObjectLanguageType.DE)
        {
            return "Einkauf konnte nicht beendet werden, bitte versuche es später erneut.";
        }
        if (lang == ObjectLanguageType.ES)
        {
            return "No se puede acompletar la compra, por favor intentalo mas tarde.";
        }
        if (lang == ObjectLanguageType.FR)
        {
            return "L'acchat n'a pas pu être effectué, veuillez essayer plus tard.";
        }

        return "Could not complete purchase, please try again later.";
    }



    public string getBuyDialogText(bool isTitle)
    {
        // isTitle selects the title or the confirmation question. The fallback strings here are
        // identical to the EN branch.
        ObjectLanguageType lang = objectGame.selectedLangType;

        if (lang == ObjectLanguageType.EN)
        {
            if (isTitle)
            {
                return "Buy Object";
            }
            return "Are you sure you want to buy the object?";
        }
        if (lang == ObjectLanguageType.PT)
        {
            if (isTitle)
            {
                return "Comprar Objeto";
            }
            return "Tem certeza que deseja comprar o objeto?";
        }
        if (lang == ObjectLanguageType.DE)
        {
            if (isTitle)
            {
                return "Objekte kaufen";
            }
            return "Sicher dass du das Objekt kaufen möchtest?";
        }
        if (lang == ObjectLanguageType.FR)
        {
            if (isTitle)
            {
                return "Acheter Objet";
            }
            return "Êtes-vous sûr de vouloir acheter l'objet?";
        }
        if (lang == ObjectLanguageType.ES)
        {
            if (isTitle)
            {
                return "Comprar Objeto";
            }
            return "¿Estas seguro de que quieres comprar el objeto?";
        }

        // EN (DEFAULT)
        if (isTitle)
        {
            return "Buy Object";
        }
        return "Are you sure you want to buy the object?";
    }

    public string getEndMatchText(ObjectEndMatchTextType msgType)
    {
        // Eight message types are handled in each language. DIFF_ADJUST and TOTAL end in a colon
        // plus a trailing space, while EARNED_STARS stops at the colon. Any text placed right
        // after these labels depends on that spacing being kept when a string is edited.
        ObjectLanguageType lang = objectGame.selectedLangType;
        // A language match with an unknown message type leaves its block and reaches the log line,
        // the same as an unknown language does.
        if (lang == ObjectLanguageType.EN)
        {
            if (msgType == ObjectEndMatchTextType.CONGRATULATIONS)
            {
                return "Congratulations";
            }
            if (msgType == ObjectEndMatchTextType.EARNED_STARS)
            {
                return "Earned Stars:";
            }
            if (msgType == ObjectEndMatchTextType.FINISHED_MATCH)
            {
                return "Finished match";
            }
            if (msgType == ObjectEndMatchTextType.ALL_OBJECTS)
            {
                return "Found all objects";
            }
            if (msgType == ObjectEndMatchTextType.FIRST_MATCH)
            {
                return "First match of the day";
            }
            if (msgType == ObjectEndMatchTextType.DIFF_ADJUST)
            {
                return "Difficulty: ";
            }
            if (msgType == ObjectEndMatchTextType.TOTAL)
            {
                return "Total: ";
            }
            if (msgType == ObjectEndMatchTextType.CHALLENGE)
            {
                return "Challenge Completed";
            }
        }
        if (lang == ObjectLanguageType.PT)
        {
            if (msgType == ObjectEndMatchTextType.CONGRATULATIONS)
            {
                return "Parabéns";
            }
            if (msgType == ObjectEndMatchTextType.EARNED_STARS)
            {
                return "Estrelas conquistadas:";
            }
            if (msgType == ObjectEndMatchTextType.FINISHED_MATCH)
            {
                return "Partida finalizada";
            }
            if (msgType == ObjectEndMatchTextType.ALL_OBJECTS)
            {
                return "Encontrou todos os objetos";
            }
            if (msgType == ObjectEndMatchTextType.FIRST_MATCH)
            {
                return "Primeira partida do dia";
            }
            if (msgType == ObjectEndMatchTextType.DIFF_ADJUST)
            {
                return "Dificuldade: ";
            }
            if (msgType == ObjectEndMatchTextType.TOTAL)
            {
                // PT, ES and FR all reuse the English "Total: " string for TOTAL.
                return "Total: ";
            }
            if (msgType == ObjectEndMatchTextType.CHALLENGE)
            {
                return "Desafio concluído";
            }

        }
        if (lang == ObjectLanguageType.ES)
        {
            if (msgType == ObjectEndMatchTextType.CONGRATULATIONS)
            {
                return "Felicidades";
            }
            if (msgType == ObjectEndMatchTextType.EARNED_STARS)
            {
                return "Estrellas ganadas:";
            }
            if (msgType == ObjectEndMatchTextType.FINISHED_MATCH)
            {
                return "Partida finalizada";
            }
            if (msgType == ObjectEndMatchTextType.ALL_OBJECTS)
            {
                return "Encontró todos los objetos";
            }
            if (msgType == ObjectEndMatchTextType.FIRST_MATCH)
            {
                return "Primera partida del dia";
            }
            if (msgType == ObjectEndMatchTextType.DIFF_ADJUST)
            {
                return "Dificultad: ";
            }
            if (msgType == ObjectEndMatchTextType.TOTAL)
            {
                return "Total: ";
            }
            if (msgType == ObjectEndMatchTextType.CHALLENGE)
            {
                return "Reto completado";
            }

        }
        if (lang == ObjectLanguageType.FR)
        {
            if (msgType == ObjectEndMatchTextType.CONGRATULATIONS)
            {
                return "Félicitations";
            }
            if (msgType == ObjectEndMatchTextType.EARNED_STARS)
            {
                return "Étoiles obtenues:";
            }
            if (msgType == ObjectEndMatchTextType.FINISHED_MATCH)
            {
                return "Match fini";
            }
            if (msgType == ObjectEndMatchTextType.ALL_OBJECTS)
            {
                return "Vous avez trouvé tous les objets";
            }
            if (msgType == ObjectEndMatchTextType.FIRST_MATCH)
            {
                return "Premier match du jour";
            }
            if (msgType == ObjectEndMatchTextType.DIFF_ADJUST)
            {
                return "Difficulté: ";
            }
            if (msgType == ObjectEndMatchTextType.TOTAL)
            {
                return "Total: ";
            }
            if (msgType == ObjectEndMatchTextType.CHALLENGE)
            {
                return "Défi relevé";
            }

        }
        if (lang == ObjectLanguageType.DE)
        {
            if (msgType == ObjectEndMatchTextType.CONGRATULATIONS)
            {
                return "Herzlichen Glückwunsch";
            }
            if (msgType == ObjectEndMatchTextType.EARNED_STARS)
            {
                return "Verdiente Sterne:";
            }
            if (msgType == ObjectEndMatchTextType.FINISHED_MATCH)
            {
                return "Beendetes Match";
            }
            if (msgType == ObjectEndMatchTextType.ALL_OBJECTS)
            {
                return "Alle Objekte gefunden";
            }
            if (msgType == ObjectEndMatchTextType.FIRST_MATCH)
            {
                return "Erstes Match des Tages";
            }
            if (msgType == ObjectEndMatchTextType.DIFF_ADJUST)
            {
                return "Schwierigkeitsgrad: ";
            }
            if (msgType == ObjectEndMatchTextType.TOTAL)
            {
                // DE is the only language whose TOTAL label differs from "Total: ".
                return "Insgesamt: ";
            }
            if (msgType == ObjectEndMatchTextType.CHALLENGE)
            {
                return "Herausforderung vervollständigt";
            }

        }

        // An unmatched message type or language is logged with both values and returns an empty
        // string, so nothing is shown rather than an English default.
        UnityEngine.Debug.Log(GetType().Name + " getEndMatchText: ERROR - Msg / Lang not found: " + msgType + " / " + lang);
        return string.Empty;
    }


    public string getFirstTimeMsg(ObjectFirstTimeMsgType message, bool isTitle)
    {
        // Reads the device language like the splash and rate texts, so these notices ignore the
        // language chosen in the game.
        ObjectLanguageType lang = ObjectLanguageType.GetDeviceLang();

        // VISIT_STORE and FIRST_CHALLENGE return a title or a body according to isTitle. Any other
        // message type leaves the language block and ends at the log line.
        if (lang == ObjectLanguageType.EN)
        {
            if (message == ObjectFirstTimeMsgType.VISIT_STORE)
            {
                if (isTitle)
                {
                    return "Visit Store";
                }
                else
                {
                    return "Hey! Visit our store on the menu screen. Use the stars you earned at the end of each match to buy new objects.";
                }
            }
            if (message == ObjectFirstTimeMsgType.FIRST_CHALLENGE)
            {
                if (isTitle)
                {
                    return "Challenge";
                }
                else
                {
                    return "Hey! Now all matches have a challenge for you. On each match find the squirrel before the time is up to earn extra stars to buy new objects.";
                }
            }
            // PLAY_OBJECT_NAME ignores isTitle and returns this same sentence for both true and
            // false, because it has no separate title.
            if (message == ObjectFirstTimeMsgType.PLAY_OBJECT_NAME)
            {
                return "New feature: Click on the speaker button on the top bar to hear the object name.";
            }
        }
        if (lang == ObjectLanguageType.PT)
        {
            if (message == ObjectFirstTimeMsgType.VISIT_STORE)
            {
                if (isTitle)
                {
                    return "Visite a Loja";
                }
                else
                {
                    return "Ei! Visite nossa loja na tela de menu. Use as estrelas que ganhou no final das partidas para comprar novos objetos.";
                }
            }
            if (message == ObjectFirstTimeMsgType.FIRST_CHALLENGE)
            {
                if (isTitle)
                {
                    return "Desafio";
                }
                else
                {
                    return "Ei! Agora todas as partidas têm um desafio para você. Encontre o esquilo antes do tempo acabar e ganhe estrelas extras para comprar novos objetos.";
                }
            }
            if (message == ObjectFirstTimeMsgType.PLAY_OBJECT_NAME)
            {
                return "Novo recurso: Clique no botão alto-falante na barra superior para ouvir o nome do objeto.";
            }
        }
        if (lang == ObjectLanguageType.ES)
        {
            if (message == ObjectFirstTimeMsgType.VISIT_STORE)
            {
                if (isTitle)
                {
                    return "Visita la Tienda";
                }
                else
                {
                    return "¡Hola! Visita nuestra tienda en la pantalla del menu. Usa las estrellas que has ganado al final de cada juego para comprar nuevos objetos";
                }
            }
            if (message == ObjectFirstTimeMsgType.FIRST_CHALLENGE)
            {
                if (isTitle)
                {
                    return "Reto";
                }
                else
                {
                    return "Ahora todas las partidas tienen un reto para ti. Encuentra la ardilla antes de que el tiempo se agote para ganar estrellas extras para comprar nuevos objetos.";
                }
            }
            if (message == ObjectFirstTimeMsgType.PLAY_OBJECT_NAME)
            {
                return "Nueva función: Haga clic en el botón de altavoz en la parte superior de la barra de escuchar el nombre del objeto.";
            }
        }
        if (lang == ObjectLanguageType.FR)
        {
            if (message == ObjectFirstTimeMsgType.VISIT_STORE)
            {
                if (isTitle)
                {
                    return "Visiter le magasin";
                }
                else
                {
                    return "Hey! Visitez notre magasin sur l'écran du menu. Utilisez les étoiles que vous avez remporté à la fin des niveaux pour acheter des objets.";
                }
            }
            if (message == ObjectFirstTimeMsgType.FIRST_CHALLENGE)
            {
                if (isTitle)
                {
                    return "Défi";
                }
                else
                {
                    return "Hey! Maintenant, tous les matchs ont un défi pour vous. À chaque match, trouvez l'éccureil avant la fin du temps imparti pour obtenir des étoiles bonus afin d'acheter plus d'objets.";
                }
            }
            if (message == ObjectFirstTimeMsgType.PLAY_OBJECT_NAME)
            {
                return "Nouvelle fonctionnalité: Cliquez sur le bouton haut-parleur sur le dessus de la barre pour entendre le nom de l'objet.";
            }
        }
        if (lang == ObjectLanguageType.DE)
        {
            if (message == ObjectFirstTimeMsgType.VISIT_STORE)
            {
                if (isTitle)
                {
                    return "Besuche Store";
                }
                else
                {
                    return "Hey! Besuche unseren Store im Menü. Nutze die am Ende eines jeden Spiels verdienten Sterne um neue Objekte zu kaufen.";
                }
            }
            if (message == ObjectFirstTimeMsgType.FIRST_CHALLENGE)
            {
                if (isTitle)
                {
                    return "Herausforderung";
                }
                else
                {
                    return "Hey! Nun umfasst jedes Match eine Herausforderung für dich. Finde in jedem Match das Eichhörnchen bevor die Zeit abgelaufen ist, und verdiene dir extra Sterne um neue Objekte zu kaufen.";
                }
            }
            if (message == ObjectFirstTimeMsgType.PLAY_OBJECT_NAME)
            {
                return "Neue Funktion: Klicken Sie auf die Sprechertaste an der oberen Leiste, um den Objektnamen zu hören.";
            }
        }
        // The logged label reads "getEndMatchText", placed directly after the class name with no
        // separator, so a log search for this method's name will not find it. An unmatched message
        // or language returns an empty string.
        UnityEngine.Debug.Log(GetType().Name + "getEndMatchText: ERROR - Msg / Lang not found: " + message + " / " + lang);
        return string.Empty;
    }





}
