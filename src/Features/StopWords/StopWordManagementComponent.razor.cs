/*
 * Routes keystrokes from the stop-word text boxes to the base class's create, update and cancel
 * actions, so Enter submits and Escape abandons a row edit without a button click.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using OptiGraphExtensions.Features.StopWords.Services;
using OptiGraphExtensions.Features.Common.Services;
using OptiGraphExtensions.Entities;
using Microsoft.AspNetCore.Components.Web;

namespace OptiGraphExtensions.Features.StopWords
{
    public partial class StopWordManagementComponent : StopWordManagementComponentBase
    {
        private async Task HandleNewStopWordKeyPress(KeyboardEventArgs e)
        {
            if (e.Key == "Enter")
            {
                await CreateStopWord();
            }
        }
        private async Task HandleEditStopWordKeyPress(KeyboardEventArgs e)
        {
            // Any other key falls through and leaves the edit open; the add box has no Escape
            // branch.
            if (e.Key == "Enter")
            {
                await UpdateStopWord();
            }
            else if (e.Key == "Escape")
            {
                CancelEdit();
            }
        }
    }
}
