/*
 * Holds references to modal view GameObjects as public fields of a Data subclass, one field per
 * modal. Flows elsewhere pass Modals.debugView, Modals.cardBack and Modals.autoEnergyView to
 * ShowModal, and those names match fields here.
 */
using Dalrovik.Guts.Serialization;


namespace Dortatec {
    /// <summary>
    /// Data class containing the references to the modal views.
    /// </summary>
    // @cond
    public class ModalData : Data {
        #region Global Data Members
        /// <summary>
        /// None of these fields has an initializer, so any view that is not assigned stays null.
        /// </summary>
        public UnityEngine.GameObject pauseView;
        public UnityEngine.GameObject quitView;
        public UnityEngine.GameObject missionObjectiveView;
        public UnityEngine.GameObject messageDialogView;
        public UnityEngine.GameObject confirmationDialogView;
        public UnityEngine.GameObject continueDialogView;
        public UnityEngine.GameObject throbberView;
        public UnityEngine.GameObject storeView;
        public UnityEngine.GameObject debugView;
        public UnityEngine.GameObject dailyRewardView;
        public UnityEngine.GameObject noEnergyView;
        public UnityEngine.GameObject cardBack;
        public UnityEngine.GameObject comicView;
        public UnityEngine.GameObject autoEnergyView;
        public UnityEngine.GameObject claimCardView;

        #endregion
    }
    // @endcond
}
