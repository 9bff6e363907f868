/*
 * On Setup, hooks the Button on the same GameObject so a click opens StoreFlow on the injected
 * RootView, passing storeFilter as the filter name only when it is non-empty.
 */
using UnityEngine;
using Dalrovik.Guts.Larva;
using UnityEngine.UI;
using Dalrovik.Guts;


namespace Dortatec
{
    public class StoreButton : MessageBehaviour
    {
        [Inject]
        public RootView RootView { get; set; }
        
        public string storeFilter = string.Empty;

        public override void Setup()
        {
            base.Setup();

            var button = gameObject.GetComponent<Button>();
            // Without a Button component nothing is hooked, so this object never opens the store.
            if(button != null)
            {
                button.onClick.AddListener(()=>
                {
                    OnClicked();
                });
            }
        }

        void OnClicked()
        {
            StoreModalView.Settings storeSettings = new StoreModalView.Settings();
            if(!string.IsNullOrEmpty(storeFilter))
            {
                storeSettings.filterName = storeFilter;
            }

            Dalrovik.Guts.Flow.Run<StoreFlow>(RootView, storeSettings);
        }

    }
}
