using System;

namespace draveza.service.superio.Infrastructure.superIoBoard
{
    /// <summary>
    /// Byte codes passed as byCommandCode to PubSendCommand and used to select relays in
    /// IIOBoardWrapper. The byte base type keeps every code within one byte. Changing a value
    /// changes which board command is sent.
    /// </summary>
    public enum EIOCommand : byte
    {
        eCMD_Unknown = 0x00,             // Commande inconnue
        eCMD_OpenShutter = 0x01,         // Commande pour ouvrir le volet
        eCMD_CloseShutter = 0x02,        // Commande pour fermer le volet
        eCMD_PulsePhotoCounter = 0x03,   // Commande pour pulser le mon-ompteur
        eCMD_PulseMoneyCounter = 0x04,   // Commande pour pulser le monayeur pour le rendu de monnaie
        eCMD_PulseCdCounter = 0x05,
        eCMD_EnableCoinValidator = 0x06, // Commande pour activer le monnayeur
        eCMD_DisableCoinValidator = 0x07,// Commande pour désactiver le monnayeur
        eCMD_EnableBillAcceptor = 0x08,  // Commande pour activer le lecteur de billets
        eCMD_DisableBillAcceptor = 0x09, // Commande pour désactiver le lecteur de billets
        eCMD_ConnectDevice = 0x0A,       // Commande pour se connecter aux E/S
        eCMD_DisconnectDevice = 0x0B,    // Commande pour se déconnecter des E/S
        eCMD_PullStacker = 0x0C,         // Commande pour aspirer les billets au fond du stacker
        eCMD_GetStackerStatus = 0x0D,    // Commande pour obtenir le status du stacker
        eCMD_EnableWatchdog = 0x0E,      // Commande pour activer le watchdog pour les E/S
        eCMD_DisableWatchdog = 0x0F,     // Commande pour désactiver le watchdog pour les E/S
        eCMD_RefreshWatchdog = 0x10,     // Commande pour rafraîchir le watchdog pour les E/S
        eCMD_GetCashValue = 0x11,        // Commande pour connaître la valeur du monayeur (en centimes)
        eCMD_GetGlobalStatus = 0x12,     // Commande pour connaître l'état des E/S
        eCMD_SendMBDCommand = 0x13,
        eCMD_GetDoorSwitchStatus = 0x14,        // Commande pour connaître l'état du contact d'ouverture de porte
        eCMD_GetECShutterStatus = 0x15,         // Commande pour connaître l'état électrique du volet
        eCMD_UseMotor = 0x16,                   // Commande pour utiliser le moteur advance sur MCIO card
        eCMD_SwitchCamera = 0x17,               // Commande pour activer/couper l'alim de la camera principale
        eCMD_SwitchFlashCapacitor = 0x18,   // Commande pour activer/couper l'alim de la condensateur pour le flash de la caméra
        eCMD_SwitchFrontLight = 0x19,       // Commande pour activer/couper l'alim des leds de la camera
        eCMD_SwitchWhiteBackLight = 0x1a,   // Commande pour activer/couper l'alim du rétro éclairage blanc des photos
        eCMD_SwitchBlueLight = 0x1b,        // Commande pour activer/couper l'alim du rétro éclairage bleu des identifications
        eCMD_SwitchHalogen = 0x1c,          // Commande pour activer/couper l'alim de la lampe halogène des scanners à flux
        eCMD_SwitchMonitor = 0x1d,          // Commande pour activer/couper l'alim de l'écran tactile
        eCMD_GetPowerLineDfltStatus = 0x1e, // Commande pour connaître l'état des contact défaut électrique secteur
        eCMD_GetConsoleInputStatus = 0x1f,  // Commande pour connaître à l'état de l'entrée console
        eCMD_GetPresenceSensorStatus = 0x20,  // Commande pour connaître la présence d'un utilisateur dans la borne
        eCMD_SwitchCameraLED = 0x21,        // Commande pour activer/couper l'alim des leds de la camera
        eCMD_MoveCamera = 0x22,             // Commande pour mouvoir la camera
        eCMD_SwitchDependentLights = 0x23,  // Commande pour activer/couper l'alim des lampes dependantes
        eCMD_SwitchGreenIndicator = 0x24,   // Commande pour activer/couper l'alim de l'indicateur vert
        eCMD_SwitchRedIndicator = 0x25,     // Commande pour activer/couper l'alim de l'indicateur rouge
        eCMD_SwitchDocReaderLED = 0x26,     // Commande pour activer/couper l'alim du lecteur de document
        eCMD_SwitchSignPadLED = 0x27,       // Commande pour activer/couper l'alim du tablet de signature
        eCMD_SwitchFPScannerLED = 0x28,     // Commande pour activer/couper l'alim du lecteur d'empreinte
        eCMD_SwitchAllUSBHubs = 0x29,       // Commande pour activer/couper l'alim des Hubs USB
        eCMD_GetCameraPositionStatus = 0x2A,// Commande pour connaître l'état du contact de position de la caméra
        eCMD_GetTopDoorStatus = 0x2B,       // Commande pour connaître l'état du contact d'ouverture de la porte haute
        eCMD_GetBottomLeftDoorStatus = 0x2C,// Commande pour connaître l'état du contact d'ouverture de la porte basse gauche
        eCMD_GetBottomRightDoorStatus = 0x2D,// Commande pour connaître l'état du contact d'ouverture de la porte basse droite
        eCMD_SwitchTopLight = 0x2E,          // Commande pour activer/couper l'illumination supérieure
        eCMD_SwitchUSBLed = 0x2F,            // Commande pour activer/couper la led de la liaison USB

        // Gestion des trois sorties alimentation +12V
        eCMD_UsePwr12VCAM = 0x30,
        eCMD_UsePwrPWR1 = 0x31,
        eCMD_UsePwrPWR2 = 0x32,
        /// <summary>
        /// Read-back codes for the three +12V outputs, in the same order as their switch codes 0x30
        /// to 0x32.
        /// </summary>
        eCMD_GetPwr12VCAMStatus = 0x33,
        eCMD_GetPwrPWR1Status = 0x34,
        eCMD_GetPwrPWR2Status = 0x35,

        // Gestion des 4 sorties numériques collectées
        eCMD_GetSW1State = 0x36,
        eCMD_GetSW2State = 0x37,
        eCMD_GetSW3State = 0x38,
        eCMD_GetSW4State = 0x39,

        // Gestion de 9 sorties numériques (dont 2 non connectées)
        eCMD_GetSWGND1State = 0x3A,
        eCMD_GetSWGND2State = 0x3B,
        eCMD_GetSWGND3State = 0x3C,
        eCMD_GetSWGND4State = 0x3D,
        eCMD_GetSWGND5State = 0x3E,
        eCMD_GetSWGND6State = 0x3F,
        eCMD_GetSWGND7State = 0x40,
        eCMD_GetSWGND8State = 0x41,
        eCMD_GetSWGND9State = 0x42,

        // Gestion de 8+2 sorties numériques de commandes d'asservissements
        eCMD_UseOutputS1 = 0x43,
        eCMD_UseOutputS2 = 0x44,
        eCMD_UseOutputS3 = 0x45,
        eCMD_UseOutputS4 = 0x46,
        eCMD_UseOutputD5 = 0x47,
        eCMD_UseOutputD6 = 0x48,
        eCMD_UseOutputD7 = 0x49,
        eCMD_UseOutputD8 = 0x4A,
        eCMD_UseOutputExtLed1 = 0x4B,
        eCMD_UseOutputExtLed2 = 0x4C,

        // Gestion de 3 sorties de relais statiques
        eCMD_SetRStat1 = 0x4D,
        eCMD_SetRStat2 = 0x4E,
        eCMD_SetRStat3 = 0x4F,

        // Gestion des 3 sorties externes +12v/Gnd ou +12v/Hi-Z
        eCMD_SetExt1 = 0x50,
        eCMD_SetExt2 = 0x51,
        eCMD_SetExt3 = 0x52,

        // Gestion de variables
        eCMD_SetStatusPollingPeriodTime = 0x53,
        eCMD_SetCmdSendingPeriodTime = 0x54,

        /// <summary>
        /// 0xFC to 0xFF are outcome codes rather than commands. They sit at the top of the byte
        /// range, far from the command codes that end at 0x54.
        /// </summary>
        eCMD_FAILED = 0xfC,          // Commande ayant échoué
        eCMD_FIFO_NOT_PULLED = 0xFD, // Si par exemple on ne tire pas une partie de la pile de l'analyse de la demande d'aspiration
        eCMD_BAD_PARAMS_VALUE = 0xFE,// Commande ayant un des paramètres invalides
        eCMD_FIFO_FULL = 0xFF        // Commande ayant saturé la pile !!!
    }

    // Gestion des événements de la carte MBT E/S
    enum EIOEvent
    {
        /// <summary>
        /// Only the first member has an explicit value; the rest count up from it, so
        /// eBoothDoorEvent is 6. Inserting or reordering members shifts every later value.
        /// </summary>
        eCBDoorEvent = 0,           // Événement sur porte coffre billets
        eBottomLeftDoorEvent,       // Événement sur porte basse gauche
        eBottomRightDoorEvent,      // Événement sur porte basse droite
        eSwitchPositionCameraEvent, // Événement sur position appareil photo

        eConsoleInputEvt,     // Ajout pour anti-chute
        ePowerLineDefaultEvent,     // Défaut d'alimentation secteur
        eBoothDoorEvent             // Évenement sur porte de la cité (peut être InternalShutter, ExternalShutter, ou TopDoor)
    }

    /// <summary>
    /// Thin surface over the board's entry points. Event handles are passed as nint.
    /// </summary>
    public interface ILowLevelWrapper
    {
        bool PubCloseHandle(nint hObject);

        /// <summary>
        /// Parameters follow the Win32 CreateEvent layout. The handle returned is the kind
        /// PubSetEvent and PubCloseHandle take.
        /// </summary>
        nint PubCreateEvent(nint lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);

        nint PubOpenEvent(uint dwDesiredAccess, bool bInheritHandle, string lpName);

        int PubRegisterEventName(int nEventType, string sEventName);

        /// <summary>
        /// The PubSendCommand overloads differ only in how many leading parameters go by ref, from
        /// one to six. Ref parameters can be written back by the call; the rest are passed by value
        /// as nint.
        /// </summary>
        int PubSendCommand(byte byCommandCode, ref int param1, nint param2, nint param3, nint param4, nint param5, nint param6);

        int PubSendCommand(byte byCommandCode, ref int param1, ref int param2, nint param3, nint param4, nint param5, nint param6);

        int PubSendCommand(byte byCommandCode, ref int param1, ref int param2, ref int param3, nint param4, nint param5, nint param6);

        int PubSendCommand(byte byCommandCode, ref int param1, ref int param2, ref int param3, ref int param4, nint param5, nint param6);

        int PubSendCommand(byte byCommandCode, ref int param1, ref int param2, ref int param3, ref int param4, ref int param5, nint param6);

        int PubSendCommand(byte byCommandCode, ref int param1, ref int param2, ref int param3, ref int param4, ref int param5, ref int param6);

        /// <summary>
        /// Five parameters, all by ref, with no trailing nint, unlike every PubSendCommand
        /// overload.
        /// </summary>
        int PubSendCommandForMotor(byte byCommandCode, ref int param1, ref int param2, ref int param3, ref int param4, ref int param5);

        bool PubSetEvent(nint hEvent);

        /// <summary>
        /// The command is named by its byte code, with one extra byte parameter. bAsync selects
        /// between waiting and returning at once.
        /// </summary>
        int PubWaitForCompletion(byte byCommandCode, byte byParameter, bool bAsync);

        /// <summary>
        /// The callback gets an int code together with the arg given here.
        /// </summary>
        int PubWaitForInit(bool bAsync, CBK_RETURNCODE cbk, nint arg);

        /// <summary>
        /// hExitEvt is an event handle, such as one from PubCreateEvent, that PubSetEvent can
        /// signal. The SW and SWGND variants match the SW1 to SW4 and SWGND1 to SWGND9 input
        /// groups.
        /// </summary>
        int PubWaitSwitchSW(nint hExitEvt);

        int PubWaitSwitchSWGND(nint hExitEvt);

        delegate void CBK_RETURNCODE(int n, nint arg);
    }
}
