using System.Windows.Forms;
using DataBinding;
using DataBinding.FormControlValidators;
using DataBinding.Validators;
using Xunit;

namespace BSM.Tests
{
    public class DataBindingTests
    {
        [Fact]
        public void TextBoxBoundToIntFieldFollowsValidTextAndRevertsTextThatDoesNotParse()
        {
            DataField<int> field = new DataField<int>(new LargerThanZeroValidator<int>(), null, 5);
            TextBox box = new TextBox();
            TextBoxValidatorBase<int> binding = new TextBoxValidatorBase<int>(box, field, "bad");
            Assert.Equal("5", box.Text);

            box.Text = "42";
            Assert.Equal(42, field.Value);
            Assert.True(binding.Validate());

            box.Text = "abc";
            Assert.Equal(42, field.Value);
            Assert.Equal("42", box.Text);

            box.Text = "-3";
            Assert.False(binding.Validate());
            Assert.Equal("bad", binding.GetLastErrorMessage());
        }

        [Fact]
        public void FieldChangedInCodeUpdatesItsTextBox()
        {
            DataField<int> field = new DataField<int>(5);
            TextBox box = new TextBox();
            new TextBoxValidatorBase<int>(box, field, "bad");

            field.Value = 7;

            Assert.Equal("7", box.Text);
        }
    }
}
