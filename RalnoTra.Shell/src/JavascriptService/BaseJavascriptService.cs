/*
 * Shapes the replies sent to the script side. Derived services run their work through
 * PerformAction or PerformActionInMainThread, which turn any exception into a failed result, and
 * they build replies with ReturnResult or ReturnError. Two static fields, shared by every derived
 * service and thread, put the tokens from a shell refresh onto the next reply.
 */
using Ninject;
using BelnoTra.Hybrid;
using BelnoTra.Hybrid.Essentials;
using RalnoTra.Shell;
using RalnoTra.Shell.Model;
using System;
using System.Threading.Tasks;

namespace RalnoTra.Shell.JavascriptService
{
    public class BaseJavascriptService
    {
        /// <summary>
        /// While this is true, every reply carries the tokens in NewAuthenResponse, so that field
        /// must be set before this flag is raised; otherwise reading its tokens throws.
        /// </summary>
        public static bool HasNewAccessToken;
        // The tokens that the shell's refresh got, given to the script side with HasNewAccessToken.
        public static AuthenResponseModel NewAuthenResponse;

        protected static JavascriptServiceResult<T> PerformAction<T>(Func<JavascriptServiceResult<T>> func)
        {
            try
            {
                return func();
            } 
            catch(Exception ex)
            {
                return ReturnError<T>(ex);
            }
        }

        /// <summary>
        /// Runs func on the main thread through the IMainThread resolved from the Ninject kernel. A
        /// failure while resolving it, or inside func, surfaces at the await and becomes an error
        /// result.
        /// </summary>
        protected static async Task<JavascriptServiceResult<T>> PerformActionInMainThread<T>(Func<JavascriptServiceResult<T>> func)
        {
            try
            {
                return await ImplementationKernel.Kernel.Get<IMainThread>().InvokeOnMainThreadAsync(func);
            }
            catch (Exception ex)
            {
                return ReturnError<T>(ex);
            }
        }

        protected static JavascriptServiceResult<T> ReturnResult<T>(T data)
        {
            if(HasNewAccessToken)
            {
                // Clearing the flag here means only this one success reply carries the tokens.
                HasNewAccessToken = false;
                return new JavascriptServiceResult<T>
                {
                    IsSuccess = true,
                    Data = data,
                    NewAccessToken = NewAuthenResponse.AccessToken,
                    NewRefreshToken = NewAuthenResponse.RefreshToken
                };
            }

            return new JavascriptServiceResult<T>
            {
                IsSuccess = true,
                Data = data
            };
        }

        protected static JavascriptServiceResult<T> ReturnError<T>(Exception ex)
        {
            // The flag stays set on this path, so after an error the next reply carries the same
            // tokens again.
            if (HasNewAccessToken)
            {
                return new JavascriptServiceResult<T>
                {
                    IsSuccess = false,
                    ErrorMessage = ShellHelper.ExtractErrorMessage(ex),
                    NewAccessToken = NewAuthenResponse.AccessToken,
                    NewRefreshToken = NewAuthenResponse.RefreshToken
                };
            }

            return new JavascriptServiceResult<T>
            {
                IsSuccess = false,
                ErrorMessage = ShellHelper.ExtractErrorMessage(ex)
            };


        }
    }

}
