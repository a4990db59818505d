// Stand-in for the MSAL package's AuthenticationService.js: no Azure AD, signs in through the gateway's POST /signin.
(() => {
    const key = 'StandIn.SignIn';
    let settings = {};

    // The stored sign-in ({ token, expires, profile }) while it is still valid, else null.
    function current() {
        const stored = JSON.parse(sessionStorage.getItem(key) || 'null');
        return stored && new Date(stored.expires) > new Date() ? stored : null;
    }

    window.AuthenticationService = {
        async init(options) { settings = options || {}; },

        async getUser() { return current()?.profile ?? null; },

        async getAccessToken(request) {
            const signedIn = current();
            if (!signedIn) return { status: 'requiresRedirect' };
            const scopes = request?.scopes?.length ? request.scopes : (settings.defaultAccessTokenScopes || []);
            return { status: 'success', token: { value: signedIn.token, grantedScopes: scopes, expires: signedIn.expires } };
        },

        async signIn(context) {
            try {
                const response = await fetch(new URL('signin', document.baseURI), { method: 'POST' });
                if (!response.ok) return { status: 'failure', errorMessage: `Sign-in failed (${response.status}).` };
                sessionStorage.setItem(key, JSON.stringify(await response.json()));
                return { status: 'success', state: context?.state };
            } catch (error) {
                return { status: 'failure', errorMessage: error.message };
            }
        },

        async completeSignIn() { return { status: 'operationCompleted' }; },

        async signOut(context) {
            sessionStorage.removeItem(key);
            return { status: 'success', state: context?.state };
        },

        async completeSignOut() { return { status: 'operationCompleted' }; },
    };
})();
