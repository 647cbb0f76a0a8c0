/*
 * Command that lets the user edit one task provider's settings. It loads all saved provider
 * settings and gives the provider its stored dictionary, or an empty one. It writes the result
 * back only if the provider's form reports acceptance.
 */
using SPACommon;
using SPAInternal.Objects;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace SPAInternal.ViewModel
{
    public class ProviderSettingsCommand : ICommand
    {
        private AddProjectViewModel vm;

        public ProviderSettingsCommand(AddProjectViewModel vm)
        {
            this.vm = vm;
        }

        public bool CanExecute(object parameter)
        {
            // Because this always returns true, controls bound to the command are never disabled
            // by it.
            return true;
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        public void Execute(object parameter)
        {
            var provider = parameter as ITaskProvider;

            if (parameter != null)
            {
                var savedSettings = new TaskProviderSettingsManager();
                savedSettings.LoadProviderSettings();
                Dictionary<string, string> providerSettings = null;

                if (savedSettings.ProviderSettings != null && savedSettings.ProviderSettings.ContainsKey(provider.Id))
                    providerSettings = savedSettings.ProviderSettings[provider.Id];
                else
                    providerSettings = new Dictionary<string, string>();

                // The dictionary is passed by reference, so the form may replace it as well as
                // edit it; a false return discards every change.
                if (provider.ShowCustomSettingsForm(ref providerSettings))
                {
                    savedSettings.ProviderSettings.Upsert(provider.Id, providerSettings);

                    savedSettings.SaveProviderSettings();
                }
            }
        }
    }
}
