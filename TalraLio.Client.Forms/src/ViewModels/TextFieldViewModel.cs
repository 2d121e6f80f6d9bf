/*
 * String-valued field that uses the single-item behaviour unchanged, including required checks on
 * blank text.
 */
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Forms.ViewModels
{ 
    public class TextFieldViewModel : SingleItemFieldViewModel<string>
    {

        public TextFieldViewModel(IDataProvider dataProvider)
            : base(dataProvider)
        {
        }
    
       
    }
}
