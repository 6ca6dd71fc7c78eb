/*
 * Drives the new-user flow on the title screen through three panels inside one window: the terms
 * panel, an entry form for names and birthday, and a confirmation panel. Initialize opens the
 * terms, and AcceptKiyaku moves to the form, whose edit handlers sanitize the inputs and enable
 * the apply button only when everything is valid. AcceptNewUser stores the names and shows the
 * confirmation. From there, CancelCheckUser returns to the form with its input kept, and
 * ConfirmNewUser closes and calls SendLoginAPI. The main_flag latch is set by the button handlers
 * and cleared when the next panel finishes fading in, so taps during a transition are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using UnityEngine.Events;
using DG.Tweening;

namespace Title
{
    public class NewUserWindowController : MonoBehaviour
    {
        [SerializeField] private CanvasGroup main_win;

        [SerializeField] private CanvasGroup kiyaku_win;

        [SerializeField] private CanvasGroup new_user_win;

        [SerializeField] private CanvasGroup new_user_check;

        [SerializeField] private TitleSceneManager title;

        private bool main_flag;

        [SerializeField] private InputField game_last_name;

        [SerializeField] private InputField game_first_name;

        [SerializeField] private InputField game_username;

        [SerializeField] private Text error_message;

        [SerializeField] private Button new_user_appact_button;
        
        [SerializeField] private InputField month_input;

        [SerializeField] private InputField day_input;

        /// <summary>
        /// Filled from the form by AcceptNewUser and shown on the confirmation panel.
        /// </summary>
        public string last_name;
        public string first_name;
        public string username;
        /// <summary>
        /// Parsed by ChangeMonth; 0 means not yet entered and keeps the apply button disabled.
        /// </summary>
        public int month;
        public int day;

        [SerializeField] private Text check_name;
        [SerializeField] private Text check_username;
        [SerializeField] private Text check_birthday;

        /// <summary>
        /// Resets every panel: the window starts transparent with the terms panel fully opaque
        /// inside it, and the form and confirmation panels are hidden.
        /// </summary>
        public void Initialize()
        {
            V2Load.V2ResourceManager.Instance.GetObject( "menu_open_se" , ( UnityEngine.Object obj ) => { AudioSystem.AudioManager.Instance.PlaySe( (AudioClip)obj ); } );
            main_win.gameObject.SetActive( true );
            kiyaku_win.gameObject.SetActive( true );
            new_user_win.gameObject.SetActive( false );
            new_user_check.gameObject.SetActive( false );
            main_win.alpha       = 0.0f;
            kiyaku_win.alpha     = 1.0f;
            new_user_win.alpha   = 0.0f;
            new_user_check.alpha = 0.0f;
            main_flag            = false;
            OpenKiyaku();
        }

        private bool CheckFlag( ref bool flag )
        {
            if( flag ) return true;
            flag = true;
            return false;
        }
        private void OpenKiyaku()
        {
            Transform t = transform.GetChild( 0 );

            if ( t )
            {
                t.localScale    = new Vector3( 0.7f , 0.7f , 1.0f );
                t.DOScale( 1.0f , 0.2f );
            }
            main_win.DOFade( 1.0f , 0.2f );

        }

        /// <summary>
        /// Declining the terms leaves the latch set, because the whole window closes and
        /// TitleSceneManager is told through CancelNewUser.
        /// </summary>
        public void CancelKiyaku()
        {
            if( CheckFlag( ref main_flag ) ) return;
            V2Load.V2ResourceManager.Instance.GetObject( "cancel_se" , ( UnityEngine.Object obj ) => { AudioSystem.AudioManager.Instance.PlaySe( (AudioClip)obj ); } );
            main_win.DOFade( 0.0f , 0.35f ).OnComplete( () =>
                                                        {
                                                            title.CancelNewUser();
                                                            main_win.gameObject.SetActive( false );
                                                        } );
        }

        public void AcceptKiyaku()
        {
            if( CheckFlag( ref main_flag ) ) return;
            V2Load.V2ResourceManager.Instance.GetObject( "tap_small_se" , ( UnityEngine.Object obj ) => { AudioSystem.AudioManager.Instance.PlaySe( (AudioClip)obj ); } );

            // The terms fade out over 0.5 s while the form opens; the latch stays set until the
            // form's fade ends 0.95 s later (0.4 s delay plus 0.55 s).
            kiyaku_win.DOFade( 0.0f , 0.5f ).OnComplete( () => { kiyaku_win.gameObject.SetActive( false ); } );
            OpenNewUserWin();
        }

        private void OpenNewUserWin( bool isCancel = false )
        {
            new_user_win.gameObject.SetActive( true );
            // A first open fills fixed default names, placeholder month and day text and zero
            // values, so the button stays disabled until a birthday is picked; returning from
            // confirmation keeps all entered values.
            if ( !isCancel )
            {
                new_user_appact_button.interactable = false;
                game_last_name.text                 =  "天音";
                game_first_name.text                = "ひかり";
                game_username.text                  = "ひかり";
                month_input.text                    = "月";
                day_input.text                      = "日";
                day                                 = 0;
                month                               = 0;
            }

            new_user_win.alpha = 0.0f;
            new_user_win.DOFade( 1.0f , 0.55f ).SetDelay( 0.4f ).OnComplete( () => { main_flag = false; } );
            
        }

        public void AcceptNewUser()
        {
            string[] name = { game_last_name.text , game_first_name.text , game_username.text };
            // The NG-word check runs before the latch, so a rejected name leaves the latch clear
            // and the player can edit and try again.
            if ( Check_NG_Words( name ) )
            {
                error_message.text = "NGワードがあります";
                error_message.gameObject.SetActive( true );
                return;
            }
            if( CheckFlag( ref main_flag ) ) return;
            V2Load.V2ResourceManager.Instance.GetObject( "tap_small_se" , ( UnityEngine.Object obj ) => { AudioSystem.AudioManager.Instance.PlaySe( (AudioClip)obj ); } );
            last_name     = game_last_name.text;
            first_name    = game_first_name.text;
            username      = game_username.text;
            new_user_win.DOFade( 0.0f , 0.5f ).OnComplete( () => { new_user_win.gameObject.SetActive( false ); } );

            OpenCheckNewUserWindow();
        }

        public void CheckEditInput()
        {
            // Each field is cut to 10 characters before the combined check decides again whether
            // the button is enabled.
            game_last_name.text  = ResizeToLimit( game_last_name.text );
            game_first_name.text = ResizeToLimit( game_first_name.text );
            game_username.text   = ResizeToLimit( game_username.text );
            CheckInfos();
        }


        private string ResizeToLimit( string str )
        {
            int limit = 10;
            // Example: a 12-character string returns its first 10 characters; anything of 10 or
            // fewer characters comes back unchanged.
            if ( str.Length <= limit )
            {
                return str;
            }
            else
            {
                string s = string.Empty;

                for ( int i = 0 ; i < limit ; i++ )
                {
                    s += str[i];
                }

                return s;
            }
        }

        /// <summary>
        /// Reports an error, and disables the apply button, when a name field holds a forbidden
        /// character or is empty, or when month or day is still 0.
        /// </summary>
        private bool CheckInfos()
        {
            bool isError = false;


            if ( !isError )
            {
                isError = CheckString( game_last_name.text , game_first_name.text , game_username.text );
            }


            if ( month == 0 || day == 0 )
            {
                isError = true;
            }

            if ( isError )
            {
                new_user_appact_button.interactable = false;
            }
            else
            {
                new_user_appact_button.interactable = true;
            }
            return isError;
        }

        public void ChangeMonth()
        {
            month = 0;
            // A non-numeric field, including the placeholder, parses as 0 because TryParse sets
            // its output to 0 on failure.
            int.TryParse( month_input.text , out month );
            day = 0;
            int.TryParse( day_input.text , out day );
            if(month > 12) month = 12;
            
            
            // Only a field with real input is clamped and rewritten; month ends in 1..12, so 15
            // becomes 12 and 0 becomes 1.
            if ( month_input.text != "月" && month_input.text != string.Empty )
            {
                if ( month <= 0 )
                {
                    month = 1;
                }
                month_input.text = month.ToString();
            }

            // Day limit for the month; an unset month (0) gets the default of 31.
            int daycheck = CheckMonth( month );

            if ( day_input.text != "日" && day_input.text != string.Empty )
            {
                if ( day <= 0 )
                {
                    day = 1;
                }

                // Example: month 2 with day 31 gives a limit of 29, so the day and its field
                // become 29.
                if ( daycheck < day  )
                {
                    day = daycheck;
                }
                day_input.text = day.ToString();
            }
            CheckInfos();
        }

        /// <summary>
        /// Characters rejected in names, including space and backslash.
        /// </summary>
        readonly char[] cantUseLetters =
        {
                '(' , ')' , '#' , '$' , '%' , '&' , '!' , '?' , '/' , '.' , ',' , '-' , ';' , ':' , '_' ,
                ']' , '[' , '}' , '{' , '@' , '"' , ' ', '\\'
        };
        /// <summary>
        /// Strings are checked in order and the first problem decides: a forbidden character shows
        /// the message and returns true, while an empty string hides the message and still returns
        /// true.
        /// </summary>
        private bool CheckString( params string[] str )
        {
            foreach ( string s in str )
            {
                foreach ( char c in s )
                {
                    foreach ( char t in cantUseLetters )
                    {
                        if ( c == t )
                        {
                            error_message.text = "()#$%&!?/.,-;:_][}{@ などは利用できません";
                            error_message.gameObject.SetActive( true );
                            return true;
                        }
                    }
                }

                if ( string.IsNullOrEmpty( s ) || s == string.Empty )
                {
                    error_message.gameObject.SetActive( false );
                    return true;
                }
            }

            error_message.gameObject.SetActive( false );


            return false;
        }


        /// <summary>
        /// February allows 29 days since no year is entered; any month outside 1..12 falls back to
        /// 31.
        /// </summary>
        private int CheckMonth( int checkMonth )
        {
            switch ( checkMonth )
            {
                case 1 : return 31;

                case 3 : return 31;

                case 5 : return 31;

                case 7 : return 31;

                case 8 : return 31;

                case 10 : return 31;

                case 12 : return 31;

                case 2 : return 29;

                case 4 : return 30;

                case 6 : return 30;

                case 9 : return 30;

                case 11 : return 30;

                default : return 31;
            }

        }

        private bool Check_NG_Words( params string[] input_name )
        {
            // The list is loaded from Resources on every call and read line by line; commas are
            // stripped from each line and every input is lowercased before the substring test, so
            // the first match anywhere returns true.
            TextAsset NG = Resources.Load( "ngword_name" ) as TextAsset;
            System.IO.StringReader read = new System.IO.StringReader( NG.text );
            while ( read.Peek() > -1 )
            {
                string ng_word       = read.ReadLine();
                string ng_word_check = ng_word.Replace( "," , string.Empty );
                for ( int i = 0 ; i < input_name.Length ; i++ )
                {
                    string checking = input_name[i].ToLower();
                    if ( checking .Contains( ng_word_check ) )
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Fills the confirmation texts from the stored values, then fades the panel in after 0.4 s
        /// and clears the latch when the fade ends.
        /// </summary>
        private void OpenCheckNewUserWindow()
        {
            new_user_check.gameObject.SetActive( true );

            check_name.text = last_name + " " + first_name;
            check_username.text = username;
            check_birthday.text = month + "月　" + day + "日";
            new_user_check.alpha = 0.0f;
            new_user_check.DOFade( 1.0f , 0.55f ).SetDelay( 0.4f ).OnComplete( () => { main_flag = false; } );
        }

        public void CancelCheckUser()
        {
            if( CheckFlag( ref main_flag ) ) return;
            V2Load.V2ResourceManager.Instance.GetObject( "cancel_se" , ( UnityEngine.Object obj ) => { AudioSystem.AudioManager.Instance.PlaySe( (AudioClip)obj ); } );
            new_user_check.DOFade( 0.0f , 0.5f ).OnComplete( () => { new_user_check.gameObject.SetActive( false ); } );
            // Passing true reopens the form without resetting it, so names, birthday and button
            // state carry over.
            OpenNewUserWin( true );
        }

        public void ConfirmNewUser()
        {
            if( CheckFlag( ref main_flag ) ) return;
            V2Load.V2ResourceManager.Instance.GetObject( "tap_small_se" , ( UnityEngine.Object obj ) => { AudioSystem.AudioManager.Instance.PlaySe( (AudioClip)obj ); } );
            // The latch stays set; after the 0.4 s fade the window is deactivated and the login
            // request is started through title.SendLoginAPI.
            main_win.DOFade( 0.0f , 0.4f ).OnComplete( ()=>
                                                       {
                                                           main_win.gameObject.SetActive( false );
                                                           title.SendLoginAPI();
                                                       } );
        }
    }
}
