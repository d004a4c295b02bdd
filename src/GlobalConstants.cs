/*
 * Holds app-wide settings: physics layer numbers, API routing strings, version and build info, and
 * two HTML page templates. The base API address is picked at random from a host list the first
 * time it is read, then cached in Profile.globals._BASEURI, so every later read returns the same
 * server until ResetUrl clears the cache. The static constructor appends the build number to the
 * version once, before any member is used. apiPlatform turns the platform string into the name the
 * API expects.
 */
using UnityEngine;
using System.Collections.Generic;

//-------------------------------------
//           Global Constants
//-------------------------------------

static class GlobalConstants{

//=====================================
//             Constants
//=====================================

	public const bool debug = true;

	//--------------
	// Layer Constants
	//--------------

    public const int LAYER_DESTRUCT 	= 8;
    public const int LAYER_INDEST 		= 9;
    public const int LAYER_POWERUP 		= 11;
    public const int LAYER_AMBIENTSOUND = 12;
    public const int LAYER_GROUND 		= 13;
    public const int LAYER_ZONE 		= 16;



	// API Routing

	public const string BASEAPICALL = "BASEURI/URLMOD/PRODUCT/PLATFORM/SESSION";

	/// <summary>
	/// Comma-separated with no spaces, so a caller that splits on commas gets three separate
	/// entries.
	/// </summary>
	public const string CODESTRING = "bustnrush,jaldanix_full,jaldanix_full_mac";


	public const string apiProduct = "bustnrush";


	


//=====================================
//             Variables
//=====================================

	//-------------
	// Version
	//-------------
	public static readonly string version = "2.0.4b";
	/// <summary>
	/// The static constructor appends this to version, which becomes "2.0.4b_167".
	/// </summary>
	public static readonly string build = "167";

	/// <summary>
	/// Readonly, so only a static initializer or the static constructor could give it a value other
	/// than null.
	/// </summary>
	public static readonly string purchaseOverrideURL = null;




	// all the JALDANIX urls, so we can randomly select servers, for safety
	private static List<string> BNRURLS = new List<string>() {
		"hydrogen",
		"helium",
		"lithium",
		"beryllium",
		"boron",
		"carbon",
		"nitrogen",
		"oxygen",
		"fluorine",
		"neon"
	};

	/// <summary>
	/// The cached value lives in Profile.globals rather than in this static class, so whatever that
	/// object's lifetime is decides how long a chosen server sticks.
	/// </summary>
	public static string BASEURI
	{
		get
		{
			// Null means no host has been chosen yet, or ResetUrl has cleared it. A new one is
			// picked and stored so that later reads reuse it.
			if(Profile.globals._BASEURI==null) {
				Profile.globals._BASEURI = GetNewUrl();
				return Profile.globals._BASEURI;
			}
			else {
				return Profile.globals._BASEURI;
			}
		}
		set
		{
			// Every assignment is logged, including the null that ResetUrl writes.
			Debug.Log(value);
			Profile.globals._BASEURI = value;
		}
	}

	public static void SwitchDev(bool isDev) {

	}

	/// <summary>
	/// The integer overload of Random.Range excludes its upper bound, so the index runs from 0 to
	/// Count-1. With the 10 entries, an index of 3 picks the fourth name, which replaces %URL% in
	/// the template.
	/// </summary>
	private static string GetNewUrl() {
		string url = "https://jaldanix%URL%.cyvobexgames.example/api";
		string raw = BNRURLS[Random.Range(0, BNRURLS.Count)];
		url = url.Replace("%URL%", raw);
		return url;
	}

	/// <summary>
	/// Goes through the setter, so the next read of BASEURI draws a fresh random host, which may be
	/// the same one as before.
	/// </summary>
	public static void ResetUrl() 
	{
		BASEURI = null;
	}




	private static Dictionary<string, int> eq;


	// default for now. we have to watch to see if it becomes important on another platform.
    public static readonly string platform = "win";

	/// <summary>
	/// Runs once before the first access to any member. Static readonly fields may still be
	/// reassigned here, which is why version can change.
	/// </summary>
	static GlobalConstants()
	{
		version = version + "_" + build;
	}


    /// <summary>
    /// Both "win" and "mac" map to "pc", and any other value passes through unchanged. With
    /// platform set to "win", this returns "pc".
    /// </summary>
    public static string apiPlatform
    {
        get {
            switch (platform)
            {
                case "win":
                    return "pc";
                case "mac":
                    return "pc";
                default:
                    return platform;
            }


        }
    }




    


	/// <summary>
	/// Payment page shown in an embedded browser. Clicking the overlay close link calls
	/// Unity.invoke('Close', paymentSuccess). ulp.paymentSuccess is wrapped so the flag turns true
	/// before the original handler runs, and closeLB and closeBox are wrapped only to log.
	/// %HTMLMORSEL% stays a literal token, since the constant does no substitution itself.
	/// </summary>
	public const string 
	CARTHTML = @"<html>
    <head>
   <script type='text/javascript' src='http://ajax.googleapis.com/ajax/libs/jquery/1.8.1/jquery.min.js'></script>
   <script type='text/javascript' src='http://static.pbc.com/js/ultimatepay-api.js'></script>
      <style>
        body, html { padding: 0; margin: 0; }
        #div_b { z-index: 3; }
        #hack_close {
   z-index: 5;
   position: absolute;
   top: 71px;
   left: 836px;
   display: block;
   border: 0;
        }
  #hack_close img { border: 0px; }
        #hack_close:hover { cursor: pointer; }
      </style>
    </head>
    <body>
      <a href='#' id='hack_close'><img src='data:image/gif;base64,R0lGODlhEAAQAOZDAH19fa6urpCQkKGhoYKCgmpqaoWFhYiIiHl5eYCAgHBwcODg4Hh4eLS0tObm5llZWY6Ojn9/f15eXlVVVXNzc97e3t/f393d3cjIyHp6eu/v7+Hh4WJiYl9fX3Z2dtzc3GBgYImJicLCwpubm7q6upaWlmlpaZKSkmZmZp2dnZ+fn7y8vNvb229vb8bGxsPDw7e3t3t7e62trV1dXXR0dJycnOrq6o2NjaSkpJiYmO3t7YaGhqCgoGRkZIqKioSEhKioqJOTk////wAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAACH5BAEAAEMALAAAAAAQABAAAAfngENAODw1OTlBiQI3Pj8IQzIYLiQNAQFAmDgDNUE/PUAYLw1Al4MDPIlBBz0DKzAiDiOFiDsLQD4HBSqjDkI6PogMNkIVBLk5lzUavj47wzYZPgYFOZk3OkIXFUI2Cj8700E446gLQkIfAD/fnjc8A6dB5tkAO+uePjU8PDfLFhZCHFBIQAAAih05OGHTASEENhs0EsToQCCIgA2+dpQIgmAYCxoeJADwISDABh+JTtzI8CEFDQoPGOzwwUiAAAg3QiSgwVPBgxYIIhgwcI9ABAAMPCgwMWFIBxA9ekCNyoGDhBkPmgYCADs=' /></a>
      <script type='text/javascript'>
      $(document).ready(function(){
  var paymentSuccess = false;
        $('#hack_close').click(function(e){
    e.preventDefault();
          Unity.invoke('Close', paymentSuccess);
    console.log('this is the close icon firing');
    return false;
        });
  ultPaymentSuccess = ulp.paymentSuccess;
        ulp.paymentSuccess = function(){
          paymentSuccess = true;
    console.log('Payment success');
    ultPaymentSuccess();
        }
  var ultCloseLB = ulp.closeLB;
  ulp.closeLB = function(){
    console.log('this is ulp.closeLB');
    ultCloseLB();
  }
  var ulpCloseBox = ulp.closeBox;
  ulp.closeBox = function(){
    console.log('this is ulp.closeBox');
    ulpCloseBox();
  }
  
      });
      </script>
      %HTMLMORSEL%
    </body>
</html>";
        




		/// <summary>
		/// Verbatim string, so each doubled quote becomes a single quote in the output. The {$...}
		/// tokens, such as the front-end path, username and social links, are left as literal
		/// placeholders in the text.
		/// </summary>
		public const string
			HTMLTEMPLATE =@"
		<!DOCTYPE HTML PUBLIC ""-//W3C//DTD HTML 4.01 Transitional//EN""
		""http://www.w3.org/TR/html4/loose.dtd"">
		<html>
		<head>
		<meta http-equiv=""Content-Type"" content=""text/html; charset=iso-8859-1"">
		<title>Cyvobex Games</title>
		</head>
		<body bgcolor=""#000000"">
		<div style=""background-color:#000;font-family:arial;font-size:18px;width:600px;margin:0 auto;"">
			<div id=""message"" style=""background: url('{$frontend}/images/email_heading.jpg') top center no-repeat;width: 560px;padding-left:30px;padding-top:400px;"">
				<div style=""color:#FFF;width:450px;text-align: left;"">
					<p>Dear {$username},</p>
					<p>Thank you for creating your Bust-N-Rush account with Cyvobex Games!</p>
					<p>Please note: This e-mail message was sent from a notification-only address that cannot accept incoming e-mail. 
						Please visit http://support.cyvobexgames.example to submit any further questions.</p>
					<p>Sincerely, your friends at,</p>
					<p>Cyvobex Games</p>
					<p>Cyvobex Games Inc., 100 Sample Road, Suite 1, Exampletown XX 00000</p>
				</div>
				<div style=""text-align: center;width:600px;"">
					<a href=""{$URL_FACEBOOK}"" ><img src=""{$frontend}/images/email_facebook.jpg"" border=""0""/></a>
					<a href=""{$URL_TWITTER}"" ><img src=""{$frontend}/images/email_twitter.jpg"" border=""0""/></a>
					<a href=""{$URL_YOUTUBE}""><img src=""{$frontend}/images/email_youtube.jpg"" border=""0""/></a>
					<br clear=""all"" />
				</div>
				<div style=""color:#FFF;text-align: center;width: 450px; font-size:12px;"">
					<p><small style=""font-size:9px;"">&copy;2012 Cyvobex Games Inc. All Rights Reserved. Cyvobex Games, Bust-N-Rush, and the Bust-N-Rush logo are
					trademarks of Cyvobex Games Inc. in the United States and/or other countries.</small></p>
				</div>
				</div>
				<div id=""footer""  style=""background: url('{$frontend}/images/email_footer.jpg') bottom center no-repeat;height: 152px;width: 600px""></div>
		</div>
		</body>
		</html>
		";
}
