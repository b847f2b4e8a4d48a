/*
 * Translates fixed English UI strings to Spanish when Game1.EnvLanguage is "es"; in any other
 * language the text comes back unchanged. Trans looks up the whole string exactly, and its
 * two-argument form then fills numbered placeholders. TransSentence instead replaces every key
 * found anywhere inside a longer text. A key must match exactly, including its \r\n breaks and
 * spacing, or the English text is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AndroidBingo
{
    class Translation
    {
        /// <summary>
        /// Keys are the English source strings and values keep the same {n} placeholders, sometimes
        /// in a different order, such as {1} before {0}. A duplicate key here would make Add throw
        /// when the type is first used.
        /// </summary>
        static readonly Dictionary<String, String> dicSpanish = new Dictionary<string, string>
        {
            {"Your ip ({0}) is denied.", "Su ip ({0}) es negada."},
            {"(You have tried to access more than {0} times with an invalid password)", "(Usted ha tratado de acceder a más de {0} veces con una contraseña no válida)"},
            {"SIGN UP", "CREAR CUENTA"},
            {"FIND ID", "BUSCAR ID"},
            {"FIND PASSWORD", "BUSCAR CONTRASEÑA"},
            {"Do you want to exit the game?", "¿Quieres salir del juego?"},
            {"Please try again.", "Por favor vuelva a intentar."},
            {"Identification", "Identificación"},
            {"Password", "Contraseña"},
            {"Cancel", "Cancelar"},
            {"Please make note of the ID and password.", "Por favor, tome nota de la ID y la contraseña."},
            {"Each ip can generate to guest ID to max", "Cada ip puede generar a Guest ID a un máximo de"},
            {"Please create the account or be the member.", "Por favor, cree una cuenta o ser el miembro."},
            {"The guest ID list in your ip", "La lista de Guest ID en su ip"},
            {"Not used for {0} days Guest ID will be deleted.", "No utilizado por {0} dias Guest ID serán borrados."},
            {"Guest password", "Guest contraseña"},
            {"Save", "Guardar"},
            {"Cashier\r\n& Option", "Caja &\r\nOpción"},
            {"Option", "Opción"},
            {"Wallet", "Billetera"},
            {"Bet", "Apuesta"},
            {"Stop", "Parar"},
            {"Play", "Jugar"},
            {"Withdrawal", "Retiro"},
            {"Auto Option", "Auto Opción"},
            {"Quantity of extra", "Cantidad de Extra"},
            {"Price of extra", "Precio de Extra"},
            {"If you meet # 1 or # 2 conditions,\r\n trigger the automatic mode.", "Si se cumplen #1 o #2 condiciones,\r\n  desencadenar el modo automático."},
            {"Auto Play", "Auto Jugar"},
            {"You do not have enough money.", "Usted no tiene suficiente dinero."},
            {"Charge credit", "Cargue credit"},
            {"Buy", "Comprar"},
            {"After charging,\r\n press the refresh button please.", "Despues de cargar,\r\n pulse el botón de refrescar por favor."},
            {"Close", "Cerrar"},
            {"Please enter a code.", "Por favor ingrese el código."},
            {"Confirm", "Confirmar"},
            {"Daily", "Diario"},
            {"If you have less than {1} bonus, you can receive bonus (+ {0}) once each day.", "Si usted tiene menos de {1} bonus, puede recibir bonus(+ {0}) una vez en cada día."},
            {"Full screen", "Pantalla completa"},
            {"Mute", "Mudo"},
            {"Coupon", "Cupón"},
            {"Refresh", "Refrescar"},
            {"Quit\r\nthe game", "Salir del\r\njuego"},
            {"for playing", "para jugar"},
            {"Profit", "Ganancia"},
            {"Ball", "Pelota"},
            {"If the language is changed, need to restart.", "Si se cambia el idioma, deberá reiniciar."},
            {"Open", "Abrir"},
            {"Betting", "Apostar"},
            {"Now Loading", "Ahora Cargando"},
            {"Has been saved.\r\nPlease restart the game to apply setting.", "Se ha guardado.\r\nPor favor, reinicie el juego para aplicar configuración."},
            {"Has been saved.\r\nPlease restart the game to apply setting.\r\n * Quit : double touch the back button.", "Se ha guardado.\r\nPor favor, reinicie el juego para aplicar configuración.\r\n * Salir: doble toque en el botón Atrás."},
            {"Language", "Idioma"},
            {"You have chosen a \n", "Usted ha elegido un \n"},
            {"Multiple", "Múltiple"},
            {"Select", "Seleccionar"},
            {" times free", " veces libre"},
            {"You can access after {0} hours.", "Puede acceder despues de las {0} horas."},
            {"Quit", "Salir"},
            {"Select Server", "Seleccionar servidor"},
        };

        /// <summary>
        /// A message with no entry, and any message when the language is not "es", is returned as
        /// given; for example, "Save" becomes "Guardar" only in Spanish mode.
        /// </summary>
        public static String Trans(String msg)
        {
            String translatedMsg = String.Empty;
            if (Game1.EnvLanguage == "es" && dicSpanish.ContainsKey(msg))
                translatedMsg = dicSpanish[msg];
            else
                translatedMsg = msg;
            return translatedMsg;
        }

        /// <summary>
        /// Placeholders are filled in every language, so English text also gets its {0} and {1}
        /// replaced.
        /// </summary>
        public static String Trans(String msg, String[] paramArr)
        {
            String translatedMsg = String.Empty;
            if (Game1.EnvLanguage == "es" && dicSpanish.ContainsKey(msg))
                translatedMsg = dicSpanish[msg];
            else
                translatedMsg = msg;

            for (var i = 0; i < paramArr.Length; i++)
            {
                // This is plain text replacement, not String.Format: each "{i}" is replaced
                // wherever it occurs, and a placeholder with no matching parameter stays as
                // literal text. For example, "You can access after {0} hours." with ["3"] becomes
                // "Puede acceder despues de las 3 horas.".
                translatedMsg = translatedMsg.Replace("{" + i + "}", paramArr[i]);
            }

            return translatedMsg;
        }

        /// <summary>
        /// Replaces every key found anywhere inside msg. Longer keys are tried first, so a phrase is
        /// translated whole before a shorter key inside it; a short key like "Bet" or "Ball" can
        /// still change parts of longer words, and later keys see text that earlier keys changed.
        /// </summary>
        public static String TransSentence(String msg)
        {
            String translatedMsg = msg;
            if (Game1.EnvLanguage == "es")
            {
                // The keys are sorted again on every call; keys of equal length keep the
                // dictionary's enumeration order, because OrderByDescending is stable.
                foreach (var item in dicSpanish.Keys.OrderByDescending(k => k.Length))
                {
                    // String.Replace with strings compares ordinally and case-sensitively, so
                    // "bet" in lowercase is not matched by the key "Bet".
                    translatedMsg = translatedMsg.Replace(item, dicSpanish[item]);
                }
            }

            return translatedMsg;
        }
    }
}
