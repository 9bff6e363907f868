/*
 * Base view that tracks a history of multiscenes and routes the Escape key to on-screen buttons.
 * TransitionToView and TransitionToPreviousView pass a ViewSettings entry in the settings list to
 * the next multiscene. That entry carries the same history Stack object from view to view.
 * TransitionToMultiScene looks up the target data and hands it to MultiSceneController. Back
 * buttons are registered in m_backStack. When Escape finds no usable button there,
 * BackButtonGotoPreviousView runs, and by default it pops the history.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.MultiScenes;
using UE = UnityEngine;

namespace Dortatec
{
    public class ExtendedRootView : RootView
    {
        /// <summary>
        /// Navigation state that travels with each transition. currentMultiscene is the scene being
        /// entered, and multisceneStack holds the scenes to return to, with the most recent on top.
        /// </summary>
        public class ViewSettings
        {
            public string currentMultiscene;

            public Stack<string> multisceneStack = new Stack<string>();
        }

        #region Properties

        [Inject]
        public MultiSceneController MultiSceneController { get; set; }

        [Inject]
        public DataController DataController { get; set; }

        [Inject]
        public ViewSettings DefaultViewSettings { get; set; }

        [Inject]
        public IAPController IAPController { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// The base setup runs first, so injected properties such as IAPController are available
        /// before any outstanding purchases are consumed.
        /// </summary>
        public override void Setup()
        {
            base.Setup();

            if (IAPController != null)
            {
                IAPController.TryToConsumeAndAwardOutstandingPurchases();
            }
        }

        /// <summary>
        /// For example, with current "Map" and history [Menu], TransitionToView("Shop") produces
        /// current "Shop" and history [Menu, Map]. The caller's settings list gets the new
        /// ViewSettings appended, or a new list is made when it is null.
        /// </summary>
        public void TransitionToView(string multiscene, List<object> settings = null)
        {
            if (settings == null)
            {
                settings = new List<object>();
            }

            // Move the history from the current view into the new view
            ViewSettings newViewSettings = new ViewSettings();
            newViewSettings.currentMultiscene = multiscene;

            if (this.DefaultViewSettings != null)
            {
                // The stack reference is shared rather than copied, so each later push or pop is
                // seen by every ViewSettings that holds it.
                newViewSettings.multisceneStack = this.DefaultViewSettings.multisceneStack;

                if(!string.IsNullOrEmpty(this.DefaultViewSettings.currentMultiscene))
                {
                    // An empty or null current scene is never pushed, so the history holds only
                    // real scene names.
                    newViewSettings.multisceneStack.Push(this.DefaultViewSettings.currentMultiscene);
                }
            }
            
            settings.Add(newViewSettings);

            TransitionToMultiScene(multiscene, settings);
        }

        /// <summary>
        /// Returns without transitioning when there is no ViewSettings, when the history is empty,
        /// or when the popped entry is empty. In the last case that entry is still consumed.
        /// </summary>
        public void TransitionToPreviousView(List<object> settings = null)
        {
            if (DefaultViewSettings == null)
            {
                return;
            }

            if (DefaultViewSettings.multisceneStack.Count == 0)
            {
                return;
            }

            string toMultiscene = DefaultViewSettings.multisceneStack.Pop();

            if(string.IsNullOrEmpty(toMultiscene))
            {
                return;
            }

            if (settings == null)
            {
                settings = new List<object>();
            }

            ViewSettings newViewSettings = new ViewSettings();
            newViewSettings.currentMultiscene = toMultiscene;
            // The popped scene becomes current and is not pushed back. Going back from "Shop" with
            // history [Menu, Map] therefore gives current "Map" and history [Menu].
            newViewSettings.multisceneStack = this.DefaultViewSettings.multisceneStack;

            settings.Add(newViewSettings);

            TransitionToMultiScene(toMultiscene, settings);
        }

        /// <summary>
        /// Returns without any transition when either controller is missing, or when the named data
        /// is absent or does not implement IMultiScene.
        /// </summary>
        public void TransitionToMultiScene(string multiscene, List<object> settings)
        {
            if (MultiSceneController == null || DataController == null)
                return;

            Data data = DataController.Get<Data>(multiscene);
            if (!(data is IMultiScene))
            {
                return;
            }

            MultiSceneController.TransitionToMultiScene(data as IMultiScene, settings);
        }

        /// <summary>
        /// Adds an action that gets called when the button is clicked.
        /// </summary>
        /// <param name="button">The clickable button.</param>
        /// <param name="action">The action to call on click.</param>
        public void ClickAction(Button button, Action action)
        {
            if (button != null)
            {
                button.onClick.AddListener(delegate()
                    {
                        action();
                    }
                );
            }
        }
        #endregion

        #region Back Button

        /// <summary>
        /// One back-stack entry. A weak reference lets a destroyed button drop out without being
        /// kept alive by this list. When keepAfterUse is false, the entry is removed once it fires.
        /// </summary>
        class BackButtonData
        {
            public WeakReference button;
            public bool keepAfterUse;
            public Action action;
        }

        /// <summary>
        /// Ordered oldest to newest. The last entry added is the first one tried when Escape is
        /// pressed. AddBackButton prunes dead entries and earlier entries for the same button
        /// before appending.
        /// </summary>
        List<BackButtonData> m_backStack = new List<BackButtonData>();

        public virtual void Update()
        {
            if(UE.Input.GetKeyDown(UE.KeyCode.Escape))
            {
                Debug.Log("Back button detected");

                BackButtonPressed();
            }
        }


        /// <summary>
        /// Adds a button to the back button stack.
        /// </summary>
        /// <param name="button">The clickable button.</param>
        /// <param name="keepAfterUse">If set to <c>true</c> keeps the button on the
        /// stack even after it is pressed.</param>
        /// <param name="action">An optional action that takes priority over the button click.</param>
        public void AddBackButton(Button button, bool keepAfterUse = false, Action action = null)
        {
            if ( button == null )
            {
                Debug.LogError("WHOA! Passed in null for the back button. Likely something isn't hooked up properly in the editor.");
                return;
            }

            Debug.Log( "Adding Back Button " + button.gameObject.name );

            //remove other entries with the same button
            m_backStack.RemoveAll(x => x.button.Target == null || x.button.Target.Equals(button));
            
            //add a new entry
            var pair = new BackButtonData
            {
                button = new WeakReference(button), 
                keepAfterUse = keepAfterUse, 
                action = action
            };
            m_backStack.Add(pair);
        }

        /// <summary>
        /// Walks the list from the newest entry. Entries whose button is gone, inactive, disabled
        /// or off-canvas are discarded. The first valid entry fires, and it stays only if
        /// keepAfterUse is set.
        /// </summary>
        void BackButtonPressed()
        {
            while(m_backStack.Count > 0)
            {
                int lastIndex = m_backStack.Count - 1;
                var data = m_backStack[lastIndex];
                if(IsButtonValid(data.button.Target as Button))
                {
                    if(!data.keepAfterUse)
                    {
                        m_backStack.RemoveAt(lastIndex);
                    }

                    DoBackButton(data);
                    return;
                }
                else
                {
                    m_backStack.RemoveAt(lastIndex);
                }
            }

            // Reached only when every entry has been discarded, so the list is empty at this
            // point.
            BackButtonGotoPreviousView();
        }

        bool IsButtonValid(Button button)
        {
            return (button != null) && button.isActiveAndEnabled && IsInsideCanvas(button);
        }

        /// <summary>
        /// Converts the button's world position into the local space of its canvas RectTransform
        /// and tests it against the canvas rect. A button moved off-screen then counts as unusable
        /// even while active.
        /// </summary>
        bool IsInsideCanvas(Button button)
        {
            Image buttonImage = button.image;
            if(buttonImage == null)
            {
                Debug.LogError("There is a back button without an Image in this menu " + GetType().ToString());
                return false;
            }
            
            // The canvas is reached through the button's Image. This is why a missing Image is
            // logged and the entry is treated as invalid.
            RectTransform rt = buttonImage.canvas.GetComponent<RectTransform>();
            var localPos = rt.worldToLocalMatrix.MultiplyPoint3x4(button.transform.position);
            return rt.rect.Contains(localPos);
        }

        /// <summary>
        /// An action registered with the button replaces the button's own click entirely. The
        /// button is clicked only when no action was given.
        /// </summary>
        void DoBackButton(BackButtonData pair)
        {
            if(pair.action != null)
            {
                pair.action();
            }
            else
            {
                Button b = pair.button.Target as Button;
                b.Click();
            }
        }

        /// <summary>
        /// Default implementation of this is to go back to the ViewHistory if possible.
        /// </summary>
        protected virtual void BackButtonGotoPreviousView()
        {
            // Override this to change what Escape does when no back button applies. The default
            // goes back one step in the shared history.
            TransitionToPreviousView(null);
        }
        #endregion
    }
}
