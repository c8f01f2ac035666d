/*
 * Checks a 10-digit ID and a birth date, then launches a qxauth URI that carries both. As the user
 * edits the ID box, TextBoxID_SelectionChanged keeps only the digits, regroups them as 3-3-4 and
 * colours the box by IDValid. IDValid regroups through NumberCorrection before it sums the digits.
 * Pressing Enter in either field runs ButtonShow_Click, which re-checks length and date through
 * Validation before it builds the URI. The check box and the Alt+A and Alt+G commands share the
 * window's Topmost state, and every toggle sets both.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;

namespace VelriRa
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // Binds Alt+A and Alt+G to the Topmost toggles for this window.
            AddHotKeys();
        }

        /// <summary>
        /// Allows 10 to 12 characters so that both "1234567890" and the spaced "1234 567 890"-style
        /// 12-character form pass. The check digit is left to IDValid, so a well-formed but wrong
        /// number still gets through here.
        /// </summary>
        private bool Validation()
        {
            if(string.IsNullOrWhiteSpace(textBoxID.Text))
            {
                return false;
            }else if(textBoxID.Text.Length < 10)
            {
                return false;
            }
            else if (textBoxID.Text.Length > 12)
            {
                return false;
            }
            else if(!datePicker.SelectedDate.HasValue)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Inserts a space before every third character, then deletes index 11. For example,
        /// "1234567890" becomes "123 456 789 0" and then "123 456 7890". Remove throws if the
        /// grouped string is shorter than 12 characters, which happens with fewer than 10
        /// characters of input.
        /// </summary>
        public string NumberCorrection(string number)
        {

            string textid = number;

            for (int i = 3; i < textid.Length; i += 3)
            {

                textid = textid.Insert(i, " ");
                // Skips past the space just inserted so that the next group also counts three
                // original characters.
                i++;
            }
            return textid.Remove(11, 1);
            
        }
        public bool IDValid(string id)
        {
            
            string textid = NumberCorrection(id);
            char[] carray = textid.ToCharArray();
            List<int> numList = new List<int>();
            int validationSum = 0;
          

            // Only digits are kept, so the spaces that NumberCorrection added drop out again.
            for (int i = 0; i < carray.Length; i++)
            {
                if (Char.IsNumber(carray[i]))
                {
                    numList.Add(carray[i] - '0');
                   
                }
            }

            if (numList.Count == 10)
            {
                // The first nine digits are weighted 10 down to 2. For 9434765919 the sum is
                // 90+36+24+28+42+30+20+27+2 = 299.
                validationSum = numList[0] * 10 + numList[1] * 9 + numList[2] * 8 + numList[3] * 7 + numList[4] * 6 + numList[5] * 5 + numList[6] * 4 + numList[7] * 3 + numList[8] * 2;

                // 299 % 11 is 2, and (11 − 2) % 11 is 9, which matches the last digit. A remainder
                // of 0 maps to 0, and a remainder of 1 gives 10, which no digit can equal.
                if ((11 - validationSum % 11) % 11 == numList[9])
                {
                    
                    return true;

                }
                else
                {
                    return false;

                }
            }
            else
            {
                return false;
            }
        }

        void AddHotKeys()
        {
            RoutedCommand hotKeyCommandAltA = new RoutedCommand();
            RoutedCommand hotKeyCommandAltG = new RoutedCommand();
            try
            {
              
                hotKeyCommandAltA.InputGestures.Add(new KeyGesture(Key.A, ModifierKeys.Alt));
                this.CommandBindings.Add(new CommandBinding(hotKeyCommandAltA, HotKeyAltA_Executed));
            
           
              
                hotKeyCommandAltG.InputGestures.Add(new KeyGesture(Key.G, ModifierKeys.Alt));
                this.CommandBindings.Add(new CommandBinding(hotKeyCommandAltG, HotKeyAltG_Executed));
            
            }

            catch (Exception)
            {
            } 
            }

        private void ButtonShow_Click(object sender, RoutedEventArgs e)
        {
            if (Validation())
            {
            
                string dateTime = datePicker.Text;
           

                if (dateTime.Contains("-"))
                {

                   dateTime.Replace("-", "\\");

                }
                string ID = "";
                string uriCommand = "";
                string appCode = "4" ;
                // Assumes the date text has day, month and year at fixed offsets (for example
                // "05/11/1980") and rebuilds it as "1980-11-05". A shorter text makes Substring
                // throw.
                string appYear = datePicker.Text.Substring(6, 4);
                string appMonth = datePicker.Text.Substring(3, 2);
                string appDate = datePicker.Text.Substring(0, 2);
                string birthdate = appYear + "-" + appMonth + "-" + appDate;
               
                    ID = textBoxID.Text;
                    // Strips the spaces that the SelectionChanged grouping added, so the URI
                    // carries only the digits.
                    ID = ID.Replace(" ", "");
                    uriCommand = "qxauth://" + appCode + "/?identifier=NHS Number|" + Uri.EscapeDataString(ID) + "&birthdate=" + birthdate;
                    // The URI is passed as the file name, so it is opened by whatever is
                    // registered for the qxauth scheme.
                    Process.Start(uriCommand);
             
           
         }

        }
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
           if (checkBox.IsChecked == true)
            {
                // The window stays above other windows while the box is ticked.
                this.Topmost = true;

            }
            else
            {
            
                this.Topmost = false;
            
            }


        }

        private void TextBoxID_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Counts only digits, so spaced input such as "123 456 7890" passes the length
                // test below.
                string digits = new string(textBoxID.Text.Where(char.IsDigit).ToArray());

                if (string.IsNullOrWhiteSpace(textBoxID.Text))
                {
                    textBoxID.Background = Brushes.Red;
                    textBlock.Text = "*Invalid entry";

                }
                else
                {
                    textBoxID.Background = Brushes.White;
                    textBlock.Text = "";
                }


                // This block always overwrites the colour set just above, so the blank-text check
                // affects nothing on its own.
                if (textBoxID.Text.Length < 10)
                {
                    textBoxID.Background = Brushes.Red;
                    textBlock.Text = "*Invalid entry";
                }
                else if (digits.Length > 10)
                {
                    textBoxID.Background = Brushes.Red;
                    textBlock.Text = "*Invalid entry";
                }
                else
                {
                    textBoxID.Background = Brushes.White;
                    textBlock.Text = "";
                }
                // Runs regardless of the colour result, because ButtonShow_Click applies
                // Validation itself.
                ButtonShow_Click(sender, e);
                


            }


        }

        private void DatePicker_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {

                ButtonShow_Click(sender, e);



            }

        }

        private void TextBoxID_SelectionChanged(object sender, RoutedEventArgs e)
        {

            // Rebuilds the ID from its digits alone, so pasted spaces or symbols do not shift the
            // grouping.
            string textid = new string(textBoxID.Text.Where(char.IsDigit).ToArray());

         

            for (int i = 3; i < textid.Length; i += 3)
            {
                
                textid = textid.Insert(i, " ");
                i++;
                
            }

            if (string.IsNullOrWhiteSpace(textBoxID.Text))
            {
                textBoxID.Background = Brushes.Red;
                textBlock.Text = "*Invalid entry";

            }
            else
            {
                textBoxID.Background = Brushes.White;
                textBlock.Text = "";
            }

            if (textBoxID.Text.Length == 11)
            {
               
               
                for(int i = 3; i < textid.Length;i += 3)
                {
                    textid = textid.Insert(i, " ");
                    i++; 
                }
            }
                    
            
            // With 10 or more characters but fewer than 10 digits, Remove(11,1) throws, the catch
            // swallows it, and the colour from the blank check stays in place.
            if(textBoxID.Text.Length >= 10)
            {
                try
                {
                    if (IDValid(textid.Remove(11, 1)))
                    {

                        // Writing Text moves the caret, which can raise this handler again. The
                        // rebuilt string comes from the digits, so it comes out the same.
                        textBoxID.Text = textid.Remove(11, 1);

                        textBoxID.Background = Brushes.White;
                        textBlock.Text = "";

                    }
                    else if (IDValid(textBoxID.Text = textid.Remove(11, 1)))
                    {

                    }
                    else
                    {




                        textBoxID.Text = textid.Remove(11, 1);
                        textBoxID.Background = Brushes.Red;
                        textBlock.Text = "*Invalid entry";

                    }
                }
                catch (Exception)
                {
                }

                

            } 
        }

        private void HotKeyAltA_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddHotKeys();
            // Toggles Topmost and the check box together so that the box keeps matching the window
            // state.
            if (this.Topmost)

            {
                checkBox.IsChecked = false;

                this.Topmost = false;

            }
            else
            {

                checkBox.IsChecked = true;
                this.Topmost = true;

            }
            


        }

        private void HotKeyAltG_Executed(object sender, RoutedEventArgs e)
        {
            // Does the same toggle as Alt+A, so either shortcut flips the pinned state.
            if (this.Topmost)

            {
                checkBox.IsChecked = false;


                this.Topmost = false;

            }
            else
            {
                checkBox.IsChecked = true;

                this.Topmost = true;

            }
        }

       
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
           
        }
    }
}
