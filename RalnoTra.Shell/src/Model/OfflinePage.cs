/*
 * Builds a self-contained offline page as an HTML string. GetHtml chooses the worker addresses
 * from the current environment name, fills them and the localized strings into a fixed template,
 * and returns the result. The page's script probes the API address as soon as it loads. On HTTP
 * 200 it navigates to the worker's login path; otherwise it shows a retry button that runs the
 * probe again. The translation table and the template are static and shared by every call.
 */
using System;
using System.Collections.Generic;

namespace RalnoTra.Shell.Model
{
    /// <summary>
    /// Holds no per-call state. Each GetHtml call reads the static template and table and returns a
    /// new string, leaving both unchanged.
    /// </summary>
    public static class OfflinePage
    {
        /// <summary>
        /// Keys take the form language code, hyphen, name. Each of the five languages (no, en, sv,
        /// da, es) has the same three names: offline-title, offline-message and try-again. A new
        /// language needs all three keys, because GetHtml looks up every one of them and the
        /// indexer throws KeyNotFoundException for a missing key. A duplicate key here would make
        /// the Add behind the collection initializer throw while the type initializes. The table is
        /// public and mutable, so entries added at run time are seen by later calls.
        /// </summary>
        public static Dictionary<string, string> Translations = new Dictionary<string, string>()
        {
            { "no-offline-title", "Du er i frakoblet modus" },
            { "no-offline-message", "Vennligst sjekk Internett-tilkoblingen og prøv igjen" },
            { "no-try-again", "Prøv igjen" },

            { "en-offline-title", "You are offline" },
            { "en-offline-message", "Please check your internet connection and try again" },
            { "en-try-again", "Try again" },

            { "sv-offline-title", "Du är offline" },
            { "sv-offline-message", "Kontrollera din internetuppkoppling och försök igen." },
            { "sv-try-again", "Försök igjen" },

            { "da-offline-title", "Du er offline" },
            { "da-offline-message", "Kontroller din internetforbindelse, og prøv igen" },
            { "da-try-again", "Prøv igjen" },

            { "es-offline-title", "No tiene conexión" },
            { "es-offline-message", "Revise su conexión a Internet e intente de nuevo" },
            { "es-try-again", "Intente de nuevo" }

        };

        /// <summary>
        /// The environment name picks the worker addresses and languageCode picks the strings. For
        /// example, EnvironmentName "Production" with languageCode "en" takes the production
        /// branch, fills in the fixed production addresses, and looks up "en-offline-title",
        /// "en-offline-message" and "en-try-again". A languageCode with no entries, or null (which
        /// gives keys such as "-offline-title"), throws KeyNotFoundException in every branch.
        /// </summary>
        public static string GetHtml(string env, string languageCode)
        {
            // Lowercasing makes the match ignore case, so "Sandbox" and "SANDBOX" both select the
            // sandbox branch. A null environment name throws NullReferenceException here. Any name
            // that matches none of the four cases, including an empty string, falls to the default
            // branch.
            switch (EnvironmentVariables.EnvironmentName.ToLower())
            {
                case "production":
                    // Each Replace returns a new string and _html itself is never modified, so
                    // repeated calls always start from the same template. All three translation
                    // lookups run on every call. The try-again value becomes the retry button's
                    // label.
                    return _html.Replace("{worker-url}", "https://worker.example").
                    Replace("{worker-api-url}", "https://worker-api.example").
                    Replace("{offline-title}", Translations[languageCode + "-offline-title"]).
                    Replace("{offline-message}", Translations[languageCode + "-offline-message"]).
                    Replace("{try-again}", Translations[languageCode + "-try-again"]);
                    
                case "sandbox":
                    // Same chain as production, with the sandbox pair of addresses for the page
                    // and the API.
                    return _html.Replace("{worker-url}", "https://worker-sandbox.example").
                    Replace("{worker-api-url}", "https://worker-api-sandbox.example").
                    Replace("{offline-title}", Translations[languageCode + "-offline-title"]).
                    Replace("{offline-message}", Translations[languageCode + "-offline-message"]).
                    Replace("{try-again}", Translations[languageCode + "-try-again"]);

                case "test":
                    // Same chain again, with the test pair of addresses.
                    return _html.Replace("{worker-url}", "https://worker-test.example").
                    Replace("{worker-api-url}", "https://worker-api-test.example").
                    Replace("{offline-title}", Translations[languageCode + "-offline-title"]).
                    Replace("{offline-message}", Translations[languageCode + "-offline-message"]).
                    Replace("{try-again}", Translations[languageCode + "-try-again"]);

                case "beta":
                    // Same chain again, with the beta pair of addresses.
                    return _html.Replace("{worker-url}", "https://worker-beta.example").
                    Replace("{worker-api-url}", "https://worker-api-beta.example").
                    Replace("{offline-title}", Translations[languageCode + "-offline-title"]).
                    Replace("{offline-message}", Translations[languageCode + "-offline-message"]).
                    Replace("{try-again}", Translations[languageCode + "-try-again"]);

                default:
                    // Every name that does not match takes its addresses from EnvironmentVariables
                    // instead of fixed strings. DevWebPageUrl is where the page navigates, and
                    // DevServiceUrl is the address it probes.
                    return _html.Replace("{worker-url}", EnvironmentVariables.DevWebPageUrl).
                    Replace("{worker-api-url}", EnvironmentVariables.DevServiceUrl).
                    Replace("{offline-title}", Translations[languageCode + "-offline-title"]).
                    Replace("{offline-message}", Translations[languageCode + "-offline-message"]).
                    Replace("{try-again}", Translations[languageCode + "-try-again"]);
            }
        }

        /// <summary>
        /// The HTML uses single quotes so the C# verbatim string needs no doubled quotes. Both
        /// address placeholders sit inside single-quoted script strings, so a replacement value
        /// must not contain a single quote or the script breaks. The cache meta tags make the page
        /// load fresh each time, and the images are data URIs, so the page needs no network to
        /// render. On DOMContentLoaded, connect hides the button, shows the spinner and sends an
        /// asynchronous GET to the API address. When readyState reaches 4, status 200 navigates to
        /// the worker address plus the login path. Any other status, including 0 when the server
        /// can't be reached, brings the button back, and clicking it calls connect again.
        /// </summary>
        private static string _html = @"
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv='Content-Type' content='text/html; charset=utf-8'/>
    <meta name='viewport' content='width=device-width, initial-scale=1'>
    <meta http-equiv='expires' content='0'>
    <meta http-equiv='Cache-control' content='no-cache, no-store, must-revalidate'>
    <meta http-equiv='Pragma' content='no-cache'>
    <style id='' media='all'>
       
    </style>

    <style>
        html, body {
            height: 100%;
            width: 100%;
            margin: 0;
			font-family: 'Segoe UI', Verdana, Helvetica, Sans-Serif;
        }
        .myButton {
			box-shadow: 1px 1px #888888;
            background-color: #8d278d;            
            color: #ffffff;
            font-family: Arial;
            font-size: 14px;
            padding: 9px 30px;
            text-decoration: none;
            text-shadow: 0px 1px 0px #2f6627;box-sizing: border-box;
			position: relative;
			-webkit-user-select: none;
			-moz-user-select: none;
			user-select: none;
			cursor: pointer;
			outline: none;
			border: none;
			-webkit-tap-highlight-color: transparent;
			display: inline-block;
			white-space: nowrap;
			text-decoration: none;
			vertical-align: baseline;
			text-align: center;
			margin: 0;
			min-width: 64px;
			line-height: 36px;
			padding: 0 16px;
			border-radius: 4px;
			overflow: visible;
			transform: translate3d(0, 0, 0);
        }

        .myButton:hover {
            background-color: #8d278d;
        }

        .myButton:active {
            position: relative;
            top: 1px;
        }
		
        .body{
			min-height: 100%;
			margin: 0 auto;
			max-width: 680px;
			box-sizing: border-box;
			background-color: white;
			box-shadow: 0px 0px 8px #888888;
			position: relative;
			display: flex;
			justify-content: center;
			align-items: center;
		}
		.loading-icon{
			display: flex;
			justify-content: center;
		}
		.loader-2 {
		  display: block;
			height: 32px;
			width: 32px;
			-webkit-animation: loader-2-1 3s linear infinite;
					animation: loader-2-1 3s linear infinite;
		}
		
		@-webkit-keyframes loader-1-2 {
			0%   { -webkit-transform: rotate(0deg); }
			100% { -webkit-transform: rotate(220deg); }
		}
		@keyframes loader-1-2 {
			0%   { transform: rotate(0deg); }
			100% { transform: rotate(220deg); }
		}
		@-webkit-keyframes loader-2-1 {
			0%   { -webkit-transform: rotate(0deg); }
			100% { -webkit-transform: rotate(360deg); }
		}
		@keyframes loader-2-1 {
			0%   { transform: rotate(0deg); }
			100% { transform: rotate(360deg); }
		}
		.loader-2 span {
			display: block;
			position: absolute;
			top: 0; left: 0;
			bottom: 0; right: 0;
			margin: auto;
			height: 32px;
			width: 32px;
			clip: rect(16px, 32px, 32px, 0);
			-webkit-animation: loader-2-2 1.5s cubic-bezier(0.770, 0.000, 0.175, 1.000) infinite;
					animation: loader-2-2 1.5s cubic-bezier(0.770, 0.000, 0.175, 1.000) infinite;
		}
		@-webkit-keyframes loader-2-2 {
			0%   { -webkit-transform: rotate(0deg); }
			100% { -webkit-transform: rotate(360deg); }
		}
		@keyframes loader-2-2 {
			0%   { transform: rotate(0deg); }
			100% { transform: rotate(360deg); }
		}
		.loader-2 span::before {
			content: '';
			display: block;
			position: absolute;
			top: 0; left: 0;
			bottom: 0; right: 0;
			margin: auto;
			height: 32px;
			width: 32px;
			border: 3px solid transparent;
			border-top: 3px solid #FFF;
			border-radius: 50%;
			-webkit-animation: loader-2-3 1.5s cubic-bezier(0.770, 0.000, 0.175, 1.000) infinite;
					animation: loader-2-3 1.5s cubic-bezier(0.770, 0.000, 0.175, 1.000) infinite;
		}
		@-webkit-keyframes loader-2-3 {
			0%   { -webkit-transform: rotate(0deg); }
			100% { -webkit-transform: rotate(360deg); }
		}
		@keyframes loader-2-3 {
			0%   { transform: rotate(0deg); }
			100% { transform: rotate(360deg); }
		}
		.loader-2 span::after {
			content: '';
			display: block;
			position: absolute;
			top: 0; left: 0;
			bottom: 0; right: 0;
			margin: auto;
			height: 32px;
			width: 32px;
			border: 3px solid #8d278d;
			border-radius: 50%;
		}
		*, ::after, ::before { -webkit-box-sizing: border-box; box-sizing: border-box; }
    </style>
</head>

<body style='height:100%;width:100%;background-color: whitesmoke;'>
    <div class='body'>
		<div>
			<div>
				<img src='data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAADAAAAAwCAMAAABg3Am1AAACHFBMVEUAAACAQICAK4CSJJKLLouHLYeQLJCKK4qPKI+PJo+OKo6MKIyMJoyOKI6LKIuOKI6NJ42NJo3FksWMKIzLnsuNJ42NJo2NJ42ybbK5ermNJ43gxOCNJ42MJoyMJ4yaQZqNJ42OJo7Sp9KOJ46XOpeNJ42NJo2OKI6MKIyNJ42NJ42NJ43Ej8SNJ42NJ42OJ46NKI2OJ46NJo2NJ42NJ42NJ42NJo2NJ42NJ42NJ42NJ42NJ42NJ42NKI2OKY6QLJCQLZCRL5GTM5OUNJSVN5WWOJaXOpeYPJiZPpmaQJqbQZubQpucQ5ydRZ2eR56fSZ+fSp+hTKGhTaGiT6KiUKKkUqSkU6SmVqaqXaqrX6usYqyuZa6vZ6+wabCzb7O0crS1c7W2dLa3dbe3dre3d7e4ebi5erm6fbq7fbu7fru7f7u8gLy8gby9gr2+g76/hr/Ah8DBicHCjMLEjsTEkMTHlMfHlcfHlsfIlsjJmMnJmcnMnszNoM3Oos7PpM/Tq9PVr9XWsdbWstbZt9nbutvcvNzdv93ewN7fwt/fw9/gxeDhx+HiyOLiyeLjyuPky+TkzOTlzuXmz+bm0Obn0ufo1Ojp1enq1urr2evs2+zt3e3u3+7u4O7v4e/x5fHy5vLy5/Lz6PP06vT06/T17PX27fb37/f38Pf38ff48vj59Pn69vr79/v7+Pv8+fz9/f3+/P7+/f7//v/////HboQ8AAAAPHRSTlMABAYHCxEXGCAiKzM8P0BNVWVlZmxucnd+hIiKi4yVlZiZnaKnqrO0u7y+w8PEzNHV2tvd4ubo8PLz/P0nO3qOAAAAAWJLR0Sz2m3/fgAAAftJREFUSMfV1ulfTFEcx/Gxy04I2QpZs+++EzXKTpJsSURNkmVs2dcskZBlSGTPWJvPP+hB6XVm7rk189KTvk/v7/26557l/o7H01XpO3j4+LQFsVT2TBialDJjqSRJHZf2GZQ4btr8lTLiUtlrwLCklPTlcsZSPGrizMVyTUJU+vfwKL7MjheoE5CaOnaMkamdAiIzp7uAoksbo0FLR2BfmAcGqNu9NvdMsKLJFfjewRsDFEjSpiv5YTdwA3gdDbQrs9YF7Ad45QDKOGsH2Z8AggY4tLMtex7bwC0AXhrggt/vrwgEAo3WNxwA6uGFc0h6bgPrvsDTg/DMCXy/bOA2/NhaDPVOUGVbhyPAcZXAEwOUSpKK/1jA+mZ46NVhqDPA72uFBUXVtq3hvQfft0ilUGvupZam4PuwDRwFyiSVEbGXzmdLyql86wCbQ1DjlVQONc6PzrweBTIewbcNknQM7lvWwXszEpwASiRJlXDXAuT7aII1IaiWJGWdhDs2oIsmWP2VzzmSdDoMfLi8zQL2RgwpvypXktTQOn8NFrDdeh5OtS5powXssJ+4rLzC8nNX89pBqPlffnajH9l/geTkkSOMTOoUxN1QHJnnGT151hL35wOj07u97U6ZuyK2thvV2NMWrYodGFeH9GWxg7b0G5I4YfrCLrjl/AXHunxYiGZ6PAAAAABJRU5ErkJggg==' height='48px' width='48px'/>
				<img src='data:image/svg+xml;base64,PD94bWwgdmVyc2lvbj0iMS4wIiBlbmNvZGluZz0iVVRGLTgiPz4NCjxzdmcgd2lkdGg9IjgwbW0iIGhlaWdodD0iMTRtbSIgdmVyc2lvbj0iMS4xIiB2aWV3Qm94PSIwIDAgODAgMTQiIHhtbG5zPSJodHRwOi8vd3d3LnczLm9yZy8yMDAwL3N2ZyI+DQogPGcgdHJhbnNmb3JtPSJ0cmFuc2xhdGUoLS4xMzYyNCAtMjguMTU4KSI+DQogIDxnIHRyYW5zZm9ybT0idHJhbnNsYXRlKDAgLjUyOTE3KSI+DQogICA8ZyB0cmFuc2Zvcm09Im1hdHJpeCguMDQ0NDAxIDAgMCAtLjA0NDQwMSA1LjkxOTQgMzIuNjcpIj4NCiAgICA8cGF0aCBkPSJtMCAwYy0zNC43NTQgMC00OC4xMjEtMjAuMDUxLTQ4LjEyMS00NS43ODEgMC0yNS43MzIgMTMuMzY3LTQ1Ljc4MiA0OC4xMjEtNDUuNzgyczQ4LjEyMiAyMC4wNSA0OC4xMjIgNDUuNzgyYzAgMjUuNzMtMTMuMzY4IDQ1Ljc4MS00OC4xMjIgNDUuNzgxbTAtMTE1Ljk2Yy00OS4xMjUgMC03NS4xOSAyOC40MDQtNzUuMTkgNzAuMTc3IDAgNDEuNzcxIDI2LjA2NSA3MC4xNzcgNzUuMTkgNzAuMTc3czc1LjE5LTI4LjQwNiA3NS4xOS03MC4xNzdjMC00MS43NzMtMjYuMDY1LTcwLjE3Ny03NS4xOS03MC4xNzciIGZpbGw9IiM4ZTI5OGMiLz4NCiAgIDwvZz4NCiAgIDxnIHRyYW5zZm9ybT0ibWF0cml4KC4wNDQ0MDEgMCAwIC0uMDQ0NDAxIDE0Ljg0OCAzMi43MTQpIj4NCiAgICA8cGF0aCBkPSJtMCAwYy0xNy4zNzYgMC00MC40MzYtNy4zNTItNTEuMTI5LTEzLjM2NnYtOTguMjQ5aC0yNy4wNjh2MTMxbDI3LjA2OCA5LjM1NnYtMTYuMzc0YzE0LjAzNiA2LjM0OSAzOC43NjUgMTMuMDMzIDUzLjQ2OCAxMy4wMzMgNDcuMTE5IDAgNTMuODAzLTI1LjA2NCA1My44MDMtNDkuNDU5di04Ny41NTRoLTI3LjA2OHY4NS4yMTZjMCAxNi4zNzUtNC4wMSAyNi4zOTktMjkuMDc0IDI2LjM5OSIgZmlsbD0iIzhlMjk4YyIvPg0KICAgPC9nPg0KICAgPGcgdHJhbnNmb3JtPSJtYXRyaXgoLjA0NDQwMSAwIDAgLS4wNDQ0MDEgMjEuMTA0IDMxLjQzOCkiPg0KICAgIDxwYXRoIGQ9Im0wIDB2LTE0MC4zNWgtMjcuMDY5djEzMXoiIGZpbGw9IiM4ZTI5OGMiLz4NCiAgIDwvZz4NCiAgIDxnIHRyYW5zZm9ybT0ibWF0cml4KC4wNDQ0MDEgMCAwIC0uMDQ0NDAxIDI2LjU4NCAzMy42NjQpIj4NCiAgICA8cGF0aCBkPSJtMCAwIDM0Ljc1NCA0My40NDNoMzQuNzU0bC01Mi4xMzItNjUuMTY1IDU0LjgwNS02OC41MDZoLTM0Ljc1NGwtMzcuNDI3IDQ2Ljc4Ni0zNy4wOTQtNDYuNzg2aC0zNC43NTVsNTQuODA2IDY4LjUwNi01Mi4xMzIgNjUuMTY1aDM0LjQyeiIgZmlsbD0iIzhlMjk4YyIvPg0KICAgPC9nPg0KICA8L2c+DQogIDxnIGZpbGw9IiMyMzFmMjAiPg0KICAgPGcgdHJhbnNmb3JtPSJtYXRyaXgoLjA0NDQwMSAwIDAgLS4wNDQ0MDEgNzAuNjMxIDM0LjQwMSkiPg0KICAgIDxwYXRoIGQ9Im0wIDBjNS45OTIgMTMuMzY4LTYuOTkzIDMwLjc0NC0zNi4yOTYgMzAuNzQ0LTIxLjk3NSAwLTQyLjI4OS05LjAyMi00Ny4yODEtMzAuNzQ0em0tMjkuMzA0LTYyLjE1NmMxNy4zMTYgMCA0Mi42MjEgNi42ODMgNTUuOTQyIDE2Ljcxdi0yNi40MDFjLTEzLjMyMS02LjM1LTM2LjI5Ni0xMy43MDItNjEuOTM0LTEzLjcwMi00NS42MTkgMC03Ny4yNTIgMjQuMzk2LTc3LjI1MiA3MC4xNzkgMCA0NS4xMTIgMzEuNjMzIDcwLjE3NiA3Ni4yNTIgNzAuMTc2IDY0LjU5NyAwIDc0LjkxOS01My44MDIgNTQuOTQyLTc2Ljg2MWgtMTAzLjg5YzEuMzMtMjcuNDAzIDIwLjMxLTQwLjEwMSA1NS45MzgtNDAuMTAxIiBmaWxsPSIjMjMxZjIwIi8+DQogICA8L2c+DQogICA8ZyB0cmFuc2Zvcm09Im1hdHJpeCguMDQ0NDAxIDAgMCAtLjA0NDQwMSA1OS44IDM0LjM5MykiPg0KICAgIDxwYXRoIGQ9Im0wIDBoMjEuNzJsNDQuODg3IDQ4LjMyIDM0LjIwOSAwLjA2Mi01Ni41NDItNTkuNzQzIDYzLjEzOS03My43MTEtMzQuMTktMC4zOTMtNTEuNjcgNjAuNzM4aC0yMS41NTN2LTYxaC0yNy4yMzJ2MTc2bDI3LjIzMiAxMi40ODJ6IiBmaWxsPSIjMjMxZjIwIi8+DQogICA8L2c+DQogICA8ZyB0cmFuc2Zvcm09Im1hdHJpeCguMDQ0NDAxIDAgMCAtLjA0NDQwMSA0MS41ODggMzIuMjY0KSI+DQogICAgPHBhdGggZD0ibTAgMGgyNi4zOTlsLTQxLjEwNC0xMzMuNjdoLTIzLjM5MmwtNDEuMTA0IDk2LjI0NS00MS4xMDQtOTYuMjQ1aC0yMy4zOTJsLTQxLjEwNCAxMzMuNjdoMjYuNDAxbDI4LjczOS05My4yMzQgMzkuNzY1IDkzLjIzNGgyMS4zODhsMzkuNzY3LTkzLjIzNHoiIGZpbGw9IiMyMzFmMjAiLz4NCiAgIDwvZz4NCiAgIDxnIHRyYW5zZm9ybT0ibWF0cml4KC4wNDQ0MDEgMCAwIC0uMDQ0NDAxIDQ3LjM1NiAzMy4xOTkpIj4NCiAgICA8cGF0aCBkPSJtMCAwYy0zNC43NTUgMC00OC4xMjQtMjAuMDUxLTQ4LjEyNC00NS43ODEgMC0yNS43MzIgMTMuMzY5LTQ1Ljc4MiA0OC4xMjQtNDUuNzgyIDM0Ljc1MyAwIDQ4LjEyMSAyMC4wNSA0OC4xMjEgNDUuNzgyIDAgMjUuNzMtMTMuMzY4IDQ1Ljc4MS00OC4xMjEgNDUuNzgxbTAtMTE1Ljk2Yy00OS4xMjYgMC03NS4xOTEgMjguNDA0LTc1LjE5MSA3MC4xNzcgMCA0MS43NzEgMjYuMDY1IDcwLjE3NyA3NS4xOTEgNzAuMTc3IDQ5LjEyNCAwIDc1LjE4OS0yOC40MDYgNzUuMTg5LTcwLjE3NyAwLTQxLjc3My0yNi4wNjUtNzAuMTc3LTc1LjE4OS03MC4xNzciIGZpbGw9IiMyMzFmMjAiLz4NCiAgIDwvZz4NCiAgIDxnIHRyYW5zZm9ybT0ibWF0cml4KC4wNDQ0MDEgMCAwIC0uMDQ0NDAxIDU0LjAzMSAzMS45NjcpIj4NCiAgICA8cGF0aCBkPSJtMCAwdi0yNS4wNjNjMTQuNzAyIDEzLjM2NyA0NS40NDcgMjMuMzkyIDU5LjE0NyAyMy4zOTJ2LTI5LjQwN2MtMTYuMDM5IDAtNDYuNzg0LTcuMDE4LTU5LjE0Ny0xNy4wNDR2LTkyLjIzMmgtMjcuMDd2MTMxeiIgZmlsbD0iIzIzMWYyMCIvPg0KICAgPC9nPg0KICAgPGcgdHJhbnNmb3JtPSJtYXRyaXgoLjA0NDQwMSAwIDAgLS4wNDQ0MDEgNzUuMDY1IDMxLjk2NykiPg0KICAgIDxwYXRoIGQ9Im0wIDB2LTI1LjA2M2MxNC43MDIgMTMuMzY3IDQ1LjQ0NyAyMy4zOTIgNTkuMTQ3IDIzLjM5MnYtMjkuNDA3Yy0xNi4wMzkgMC00Ni43ODQtNy4wMTgtNTkuMTQ3LTE3LjA0NHYtOTIuMjMyaC0yNy4wN3YxMzF6IiBmaWxsPSIjMjMxZjIwIi8+DQogICA8L2c+DQogIDwvZz4NCiA8L2c+DQo8L3N2Zz4NCg==' height='36px' width='auto'/>
			</div>
		
			<div  class='loading-icon'>
				<div id='divLoading' style='display:none' class='loader-2'><span></span></div>
				<div id='divOffline'><button  class='myButton' onclick='connect()'>{try-again}</button></div>
			</div>  
		</div>  
	</div>
    <script>
		var workerUrl = '{worker-url}';
        var workerApiUrl = '{worker-api-url}';
        document.addEventListener('DOMContentLoaded', function(event) {
            connect();
        });

        function connect(){
			//do work
			document.getElementById('divOffline').style.display = 'none';
			document.getElementById('divLoading').style.display = 'flex';
			
            var xhttp = new XMLHttpRequest();
        xhttp.open('GET', workerApiUrl, true);
            xhttp.onreadystatechange = function()
        {

            if (xhttp.readyState == 4)
            {   // XMLHttpRequest.DONE == 4
                if (xhttp.status == 200)
                {
                    window.location = workerUrl + '/member/login';
                }
                else
                {
                    document.getElementById('divOffline').style.display = 'flex';
                    document.getElementById('divLoading').style.display = 'none';
                }
            }
        };

        xhttp.send();
		}
    </script>
</body>
</html>";
    }
}
