/*
 * Checks the DataBinding library apart from BsmApp: bindings that keep a DataField and its text
 * box or combo box in step, validators and matchers at their edge values, DataField equality, and
 * GenericParser conversions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DataBinding;
using DataBinding.FormControlValidators;
using DataBinding.Matchers;
using DataBinding.Validators;
using Xunit;

namespace BSM.Tests
{
    public class DataBindingTests
    {
        [Fact]
        public void TextBoxBoundToIntFieldFollowsValidTextAndRevertsTextThatDoesNotParse()
        {
            // The binding writes the field's starting value into the box at once, so the box shows
            // 5 before any typing.
            DataField<int> field = new DataField<int>(new LargerThanZeroValidator<int>(), null, 5);
            TextBox box = new TextBox();
            TextBoxValidatorBase<int> binding = new TextBoxValidatorBase<int>(box, field, "bad");
            Assert.Equal("5", box.Text);

            box.Text = "42";
            Assert.Equal(42, field.Value);
            Assert.True(binding.Validate());

            // Text that does not parse leaves the field at 42 and puts the box back to the field's
            // value.
            box.Text = "abc";
            Assert.Equal(42, field.Value);
            Assert.Equal("42", box.Text);

            // -3 parses but fails LargerThanZeroValidator, and the reported error is the text
            // passed to the binding's constructor.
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

            // The binding also listens to the field, so a value set in code reaches the box.
            field.Value = 7;

            Assert.Equal("7", box.Text);
        }

        [Fact]
        public void ComboBoxBindingsFollowTheSelectionAndTheField()
        {
            ComboBox types = new ComboBox();
            types.Items.AddRange(new object[] { "Hudson", "Mail" });
            DataField<string> type = new DataField<string>(new NoneEmptyStringValidator(), null, "Mail");
            // This binding matches the field's value against the items, selecting Mail at start
            // and moving the selection when the field changes.
            ComboBoxValidatorBase<string> typeBinding = new ComboBoxValidatorBase<string>(types, type, "bad");
            Assert.Equal("Mail", types.SelectedItem);

            types.SelectedIndex = 0;
            Assert.Equal("Hudson", type.Value);
            type.Value = "Mail";
            Assert.Equal(1, types.SelectedIndex);
            Assert.True(typeBinding.Validate());

            ComboBox methods = new ComboBox();
            methods.Items.AddRange(Enum.GetNames(typeof(Method)));
            DataField<Method> method = new DataField<Method>(Method.Basic);
            // The index binding maps the enum value to a position: Basic is 1 and selects index 1,
            // and index 0 sets None, which holds because the items were added in enum order.
            new ComboBoxIndexValidatorBase<Method>(methods, method, "bad");
            Assert.Equal(1, methods.SelectedIndex);

            methods.SelectedIndex = 0;
            Assert.Equal(Method.None, method.Value);
        }

        public enum Method
        {
            None,
            Basic
        }

        [Fact]
        public void ValidatorsAcceptAndRejectAtTheirBounds()
        {
            NoneEmptyStringValidator noneEmpty = new NoneEmptyStringValidator();
            Assert.False(noneEmpty.IsValid(""));
            Assert.False(noneEmpty.IsValid(null));
            // Only empty and null fail; a lone space counts as not empty.
            Assert.True(noneEmpty.IsValid(" "));

            string[] taken = { "Nightly" };
            ExcludeArrayValidator<string> exclude = new ExcludeArrayValidator<string>(taken);
            // Changing the array after construction has no effect: Nightly is still refused and
            // Release accepted, so the validator keeps its own copy.
            taken[0] = "Release";
            Assert.False(exclude.IsValid("Nightly"));
            Assert.True(exclude.IsValid("Release"));
            Assert.True(exclude.IsValid(null));

            Assert.True(new NoneNegativeValidator<int>().IsValid(0));
            Assert.False(new NoneNegativeValidator<int>().IsValid(-1));
            // Zero is the edge: allowed as not negative, refused as larger than zero.
            Assert.False(new LargerThanZeroValidator<int>().IsValid(0));
            Assert.True(new LargerThanZeroValidator<double>().IsValid(0.5));

            IsRegexValidator regex = new IsRegexValidator();
            Assert.True(regex.IsValid("^nightly #\\d+"));
            // An empty pattern is valid; an unbalanced parenthesis or null is not.
            Assert.True(regex.IsValid(""));
            Assert.False(regex.IsValid("nightly ("));
            Assert.False(regex.IsValid(null));
        }

        [Fact]
        public void MatchersDecideWhatASearchFieldFinds()
        {
            DataField<string> name = new DataField<string>(null, new StringMatcher(), "Hudson");
            // In these cases StringMatcher acts as a prefix test: Hud matches Hudson, son does
            // not, and a field with no value matches nothing.
            Assert.True(name.IsMatch(new DataField<string>("Hud")));
            Assert.False(name.IsMatch(new DataField<string>("son")));
            Assert.False(name.IsMatch(new DataField<string>()));

            DataField<int> interval = new DataField<int>(null, new IntMatcher(), 300);
            Assert.True(interval.IsMatch(new DataField<int>(300)));
            Assert.False(interval.IsMatch(new DataField<int>(30)));

            DateTime day = new DateTime(2026, 12, 14);
            DataField<DateTime> date = new DataField<DateTime>(null, new DateTimeMatcher(), day);
            Assert.True(date.IsMatch(new DataField<DateTime>(day)));
            // A one-second difference already breaks a DateTimeMatcher match.
            Assert.False(date.IsMatch(new DataField<DateTime>(day.AddSeconds(1))));

            // A field built without a matcher matches any other field.
            Assert.True(new DataField<string>("Hudson").IsMatch(new DataField<string>("anything")));
        }

        [Fact]
        public void FieldsWithEqualValuesAreEqualKeysAndANullValueEqualsNoSetOne()
        {
            HashSet<DataField<string>> fields = new HashSet<DataField<string>>();
            fields.Add(new DataField<string>("Nightly"));
            Assert.False(fields.Add(new DataField<string>("Nightly")));
            Assert.Contains(new DataField<string>("Nightly"), fields);

            // A field with no value equals another with no value but not a set one, so it joins
            // the set as a separate key.
            Assert.False(new DataField<string>().Equals(new DataField<string>("Nightly")));
            Assert.True(new DataField<string>().Equals(new DataField<string>()));
            Assert.True(fields.Add(new DataField<string>()));
        }

        [Fact]
        public void GenericParserConvertsThenCastsAndReportsFailure()
        {
            int number;
            Assert.True(GenericParser.Parse("42", out number));
            Assert.Equal(42, number);
            // On failure Parse returns false and leaves the out value at its default, 0 for int.
            Assert.False(GenericParser.Parse("forty", out number));
            Assert.Equal(0, number);

            Method method;
            // An int converts to an enum by value, 1 to Basic, and to string as its digits.
            Assert.True(GenericParser.Parse(1, out method));
            Assert.Equal(Method.Basic, method);

            string text;
            Assert.True(GenericParser.Parse(300, out text));
            Assert.Equal("300", text);
        }
    }
}
