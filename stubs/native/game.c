/*
 * Stand-in for the device's native library "game" (libgame.so); not the real one.
 *
 * It exports the 102 entry points that src/Dalrovik/Platform calls through [DllImport("game")],
 * with the C types the .NET marshaller passes. Every callback is
 * answered inside the call, exactly once, with non-NULL data pointers: the managed delegates are
 * temporaries and the holders of the synchronous calls are freed as soon as the call returns.
 * Codes are the values of each service's managed ...ResponseCode enum.
 *
 * What it answers:
 * - Information: net.connection_type (environment variable GAME_NET_CONNECTION_TYPE, "none" when
 *   unset or empty), net.connected (true unless the type is "none"), hw.uuid (GAME_HW_UUID, else
 *   an id generated once per process), application.launch_count (the starts of this library,
 *   counted in the file game-launch-count in the working directory: 1 on the first start there),
 *   hw.time.seconds_since_reboot (monotonic clock). Every other key is unbound.
 * - IAP: a store that nobody pays: billing available, no products unless a test sets them with
 *   GameStandInIAPSetProducts, nothing purchased, nothing to restore; a purchase ends
 *   ProductNotFound or UserCancelled.
 * - Ads, Fuse: no ad is available. Notifications: scheduled local notifications are kept in
 *   memory; nothing is ever delivered. UI: each request is written to stderr and answered at
 *   once. Analytics, Kochava: each event is written to stderr, one line each. Facebook and the
 *   social caches: not logged in, empty lists.
 *
 * Three calls that the device library does not have, for tests: GameStandInIAPSetProducts,
 * GameStandInSetLogFile (every line written to stderr is also appended to that file) and
 * GameStandInSetLaunchCount (the count answered instead of the counted one; 0: the counted one).
 */
#define _POSIX_C_SOURCE 200809L

#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

/* Callback shapes (the first argument is the handle the managed side passed in). */
typedef void (*code_cb)(void *h, int32_t code);
typedef void (*code_int_cb)(void *h, int32_t code, int32_t value);
typedef void (*code_float_cb)(void *h, int32_t code, float value);
typedef void (*code_long_cb)(void *h, int32_t code, int64_t value);
typedef void (*bytes_cb)(void *h, int32_t length, const uint8_t *bytes);
typedef void (*code_bytes_cb)(void *h, int32_t code, int32_t length, const uint8_t *bytes);
typedef void (*names_cb)(void *h, int32_t count, const char *const *names);
typedef void (*string_cb)(void *h, const char *value);
typedef void (*photo_cb)(void *h, int32_t code, const char *friendId, const char *providerId, int32_t length, const uint8_t *data);

#define S(x) ((x) != NULL ? (x) : "")

static const char g_empty[1] = "";
static const char g_emptyList[] = "[]";
static const char *const g_noNames[1] = { NULL };

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_mutex_t g_logLock = PTHREAD_MUTEX_INITIALIZER;
static FILE *g_logFile = NULL;

/* ---- growable text ---- */

typedef struct
{
	char *p;
	size_t n;
	size_t cap;
} text_t;

static void *must(void *p)
{
	if (p == NULL)
	{
		fputs("[game] out of memory\n", stderr);
		abort();
	}
	return p;
}

static char *copy(const char *s)
{
	size_t n = strlen(S(s)) + 1;
	return memcpy(must(malloc(n)), S(s), n);
}

static void put(text_t *t, const char *s, size_t n)
{
	if (t->n + n + 1 > t->cap)
	{
		t->cap = (t->n + n + 1) * 2;
		t->p = must(realloc(t->p, t->cap));
	}
	memcpy(t->p + t->n, s, n);
	t->n += n;
	t->p[t->n] = '\0';
}

static void puts_(text_t *t, const char *s)
{
	put(t, S(s), strlen(S(s)));
}

static void vputf(text_t *t, const char *fmt, va_list ap)
{
	char small[256];
	va_list aq;
	int n;

	va_copy(aq, ap);
	n = vsnprintf(small, sizeof small, fmt, aq);
	va_end(aq);
	if (n < 0)
	{
		return;
	}
	if ((size_t)n < sizeof small)
	{
		put(t, small, (size_t)n);
	}
	else
	{
		char *big = must(malloc((size_t)n + 1));
		vsnprintf(big, (size_t)n + 1, fmt, ap);
		put(t, big, (size_t)n);
		free(big);
	}
}

static void putf(text_t *t, const char *fmt, ...)
{
	va_list ap;
	va_start(ap, fmt);
	vputf(t, fmt, ap);
	va_end(ap);
}

/* A JSON string literal; also used to quote free text in the log lines. */
static void quoted(text_t *t, const char *s)
{
	const unsigned char *c;

	put(t, "\"", 1);
	for (c = (const unsigned char *)S(s); *c != '\0'; c++)
	{
		switch (*c)
		{
		case '"': put(t, "\\\"", 2); break;
		case '\\': put(t, "\\\\", 2); break;
		case '\n': put(t, "\\n", 2); break;
		case '\r': put(t, "\\r", 2); break;
		case '\t': put(t, "\\t", 2); break;
		default:
			if (*c < 0x20)
			{
				putf(t, "\\u%04x", *c);
			}
			else
			{
				put(t, (const char *)c, 1);
			}
		}
	}
	put(t, "\"", 1);
}

/* UTF-16 text (LPWStr) with its length in code units, as UTF-8. The caller frees it. */
static char *utf8(const uint16_t *s, int32_t length)
{
	text_t t = { NULL, 0, 0 };
	int32_t i;

	puts_(&t, "");
	for (i = 0; s != NULL && i < length; i++)
	{
		uint32_t c = s[i];
		char b[4];

		if (c >= 0xD800 && c < 0xDC00 && i + 1 < length && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
		{
			c = 0x10000 + ((c - 0xD800) << 10) + (s[i + 1] - 0xDC00);
			i++;
		}
		else if (c >= 0xD800 && c < 0xE000)
		{
			c = 0xFFFD;
		}
		if (c < 0x80)
		{
			b[0] = (char)c;
			put(&t, b, 1);
		}
		else if (c < 0x800)
		{
			b[0] = (char)(0xC0 | (c >> 6));
			b[1] = (char)(0x80 | (c & 0x3F));
			put(&t, b, 2);
		}
		else if (c < 0x10000)
		{
			b[0] = (char)(0xE0 | (c >> 12));
			b[1] = (char)(0x80 | ((c >> 6) & 0x3F));
			b[2] = (char)(0x80 | (c & 0x3F));
			put(&t, b, 3);
		}
		else
		{
			b[0] = (char)(0xF0 | (c >> 18));
			b[1] = (char)(0x80 | ((c >> 12) & 0x3F));
			b[2] = (char)(0x80 | ((c >> 6) & 0x3F));
			b[3] = (char)(0x80 | (c & 0x3F));
			put(&t, b, 4);
		}
	}
	return t.p;
}

/* Appends the quoted UTF-8 form of a UTF-16 argument. */
static void quoted16(text_t *t, const uint16_t *s, int32_t length)
{
	char *u = utf8(s, length);
	quoted(t, u);
	free(u);
}

/* ---- log: one line per event on stderr (and in the test's log file, if one is set) ---- */

static void say_text(text_t *t)
{
	pthread_mutex_lock(&g_logLock);
	fprintf(stderr, "[game] %s\n", S(t->p));
	if (g_logFile != NULL)
	{
		fprintf(g_logFile, "[game] %s\n", S(t->p));
		fflush(g_logFile);
	}
	pthread_mutex_unlock(&g_logLock);
	free(t->p);
}

static void say(const char *fmt, ...)
{
	text_t t = { NULL, 0, 0 };
	va_list ap;

	va_start(ap, fmt);
	vputf(&t, fmt, ap);
	va_end(ap);
	say_text(&t);
}

/* Appends {k=v,...} for parallel key and value arrays. */
static void pairs(text_t *t, int32_t count, const char *const *keys, const char *const *values)
{
	int32_t i;

	puts_(t, "{");
	for (i = 0; i < count; i++)
	{
		putf(t, "%s%s=%s", i > 0 ? "," : "", keys != NULL ? S(keys[i]) : "", values != NULL ? S(values[i]) : "");
	}
	puts_(t, "}");
}

static void names(text_t *t, const char *const *list, int32_t count)
{
	int32_t i;

	puts_(t, "[");
	for (i = 0; list != NULL && i < count; i++)
	{
		putf(t, "%s%s", i > 0 ? "," : "", S(list[i]));
	}
	puts_(t, "]");
}

void GameStandInSetLogFile(const char *path)
{
	pthread_mutex_lock(&g_logLock);
	if (g_logFile != NULL)
	{
		fclose(g_logFile);
		g_logFile = NULL;
	}
	if (path != NULL && path[0] != '\0')
	{
		g_logFile = fopen(path, "a");
		if (g_logFile == NULL)
		{
			fprintf(stderr, "[game] cannot open log file %s\n", path);
		}
	}
	pthread_mutex_unlock(&g_logLock);
}

/* Answers a byte-buffer callback with text (never a NULL pointer). */
static void answer(bytes_cb cb, void *h, const char *text)
{
	cb(h, (int32_t)strlen(S(text)), (const uint8_t *)S(text));
}

/* ---- Core: Information ---- */

static const char *connection_type(void)
{
	const char *type = getenv("GAME_NET_CONNECTION_TYPE");
	return (type != NULL && type[0] != '\0') ? type : "none";
}

static pthread_once_t g_uuidOnce = PTHREAD_ONCE_INIT;
static char g_uuid[64];

static void make_uuid(void)
{
	const char *given = getenv("GAME_HW_UUID");
	unsigned char b[16];
	FILE *f;
	size_t got = 0;
	int i;

	if (given != NULL && given[0] != '\0')
	{
		snprintf(g_uuid, sizeof g_uuid, "%s", given);
		return;
	}
	f = fopen("/dev/urandom", "rb");
	if (f != NULL)
	{
		got = fread(b, 1, sizeof b, f);
		fclose(f);
	}
	if (got != sizeof b)
	{
		struct timespec ts;
		uint64_t x;

		clock_gettime(CLOCK_REALTIME, &ts);
		x = ((uint64_t)ts.tv_sec * 1000000007u) ^ (uint64_t)ts.tv_nsec ^ ((uint64_t)getpid() << 32);
		for (i = 0; i < 16; i++)
		{
			x ^= x << 13;
			x ^= x >> 7;
			x ^= x << 17;
			b[i] = (unsigned char)x;
		}
	}
	b[6] = (unsigned char)((b[6] & 0x0F) | 0x40);
	b[8] = (unsigned char)((b[8] & 0x3F) | 0x80);
	snprintf(g_uuid, sizeof g_uuid, "%02X%02X%02X%02X-%02X%02X-%02X%02X-%02X%02X-%02X%02X%02X%02X%02X%02X",
		b[0], b[1], b[2], b[3], b[4], b[5], b[6], b[7], b[8], b[9], b[10], b[11], b[12], b[13], b[14], b[15]);
}

static int is(const char *key, const char *name)
{
	return key != NULL && strcmp(key, name) == 0;
}

static int32_t g_launchCount = 0;
static int32_t g_testLaunchCount = 0;

/* Runs when the library is loaded: one more start in the count file. */
__attribute__((constructor)) static void count_launch(void)
{
	FILE *f = fopen("game-launch-count", "r");

	if (f == NULL || fscanf(f, "%d", &g_launchCount) != 1)
		g_launchCount = 0;
	if (f != NULL)
		fclose(f);
	g_launchCount++;
	f = fopen("game-launch-count", "w");
	if (f != NULL)
	{
		fprintf(f, "%d\n", g_launchCount);
		fclose(f);
	}
}

void GameStandInSetLaunchCount(int32_t count)
{
	g_testLaunchCount = count;
}

int32_t BFInformationQueryInt(const char *key, int32_t *data)
{
	if (is(key, "application.launch_count"))
	{
		*data = g_testLaunchCount != 0 ? g_testLaunchCount : g_launchCount;
		return 1;
	}
	*data = 0;
	return 0;
}

int32_t BFInformationQueryString(const char *key, char *outString, int32_t bufferSize)
{
	const char *value = NULL;
	size_t n;

	if (is(key, "net.connection_type"))
	{
		value = connection_type();
	}
	else if (is(key, "hw.uuid"))
	{
		pthread_once(&g_uuidOnce, make_uuid);
		value = g_uuid;
	}
	if (value == NULL || outString == NULL || bufferSize <= 0)
	{
		return 0;
	}
	n = strlen(value);
	if (n > (size_t)bufferSize - 1)
	{
		n = (size_t)bufferSize - 1;
		while (n > 0 && (value[n] & 0xC0) == 0x80)
		{
			n--;
		}
	}
	memcpy(outString, value, n);
	outString[n] = '\0';
	return 1;
}

int32_t BFInformationQueryBool(const char *key, int32_t *data)
{
	if (is(key, "net.connected"))
	{
		*data = strcmp(connection_type(), "none") != 0;
		return 1;
	}
	*data = 0;
	return 0;
}

int32_t BFInformationQueryFloat(const char *key, float *data)
{
	*data = 0.0f;
	return 0;
}

int32_t BFInformationQueryDouble(const char *key, double *data)
{
	if (is(key, "hw.time.seconds_since_reboot"))
	{
		struct timespec ts;

		clock_gettime(CLOCK_MONOTONIC, &ts);
		*data = (double)ts.tv_sec + (double)ts.tv_nsec / 1e9;
		return 1;
	}
	*data = 0.0;
	return 0;
}

/* ---- Core: update link and deferred services ---- */

void BFPlatformUpdate(void)
{
	/* Every answer is given inside its call, so nothing is queued for the frame. */
}

void BFCoreDeferredCreateServices(const char *const *serviceIds, int32_t serviceIdsLength)
{
}

void BFCoreDeferredDeclineServices(const char *const *serviceIds, int32_t serviceIdsLength)
{
}

/* ---- Ads (AdsResponseCode) ---- */

void BFAdsShowInterstitial(code_cb cb, void *h, const char *adTag, float timeout)
{
	say("ads interstitial %s (timeout %gs): no ad available", S(adTag), (double)timeout);
	cb(h, 4); /* AdNotFoundInAdList */
}

void BFAdsShowBanners(const char *adTag)
{
}

void BFAdsRefreshBanners(const char *adTag)
{
}

void BFAdsHideBanners(const char *adTag)
{
}

void BFAdsHideAllBanners(void)
{
}

void BFAdsDisable(void)
{
}

/* ---- Fuse (FuseResponseCode) ---- */

void BFFuseCheckForIncentivizedVideoAds(code_int_cb cb, void *h, const char *adTag)
{
	say("fuse check video ads %s: none available", S(adTag));
	cb(h, 0, 0); /* Success, no ads available */
}

void BFFuseShowIncentivizedVideoAd(code_float_cb cb, void *h, const char *adTag)
{
	say("fuse show video ad %s: no ad", S(adTag));
	cb(h, 2, 0.0f); /* Failed, no currency */
}

/* ---- Analytics ---- */

void BFAnalyticsStartSession(void)
{
	say("analytics session start");
}

void BFAnalyticsStopSession(void)
{
	say("analytics session stop");
}

void BFAnalyticsSendEvent(const char *name)
{
	say("analytics event %s {}", S(name));
}

void BFAnalyticsSendEventParams(const char *name, int32_t count, const char *const *keys, const char *const *values)
{
	text_t t = { NULL, 0, 0 };

	putf(&t, "analytics event %s ", S(name));
	pairs(&t, count, keys, values);
	say_text(&t);
}

void BFAnalyticsSendEventProviderParams(const char *providerId, const char *name, int32_t count, const char *const *keys, const char *const *values)
{
	text_t t = { NULL, 0, 0 };

	putf(&t, "analytics event %s provider %s ", S(name), S(providerId));
	pairs(&t, count, keys, values);
	say_text(&t);
}

void BFAnalyticsSendError(const char *name, const char *message)
{
	say("analytics error %s: %s", S(name), S(message));
}

void BFAnalyticsSendErrorProvider(const char *providerId, const char *name, const char *message)
{
	say("analytics error %s provider %s: %s", S(name), S(providerId), S(message));
}

/* ---- Kochava ---- */

void BFKochavaTrackEvent(const char *eventTitle, const char *eventValue)
{
	say("kochava event %s %s", S(eventTitle), S(eventValue));
}

void BFKochavaSpacialEvent(const char *eventTitle, float x, float y, float z)
{
	say("kochava spatial event %s (%g, %g, %g)", S(eventTitle), (double)x, (double)y, (double)z);
}

void BFKochavaIdentityLinkEvent(int32_t count, const char *const *keys, const char *const *values)
{
	text_t t = { NULL, 0, 0 };

	puts_(&t, "kochava identity link ");
	pairs(&t, count, keys, values);
	say_text(&t);
}

/* ---- IAP (IAPResponseCode): a store that nobody pays ---- */

/* Fields per product, in the order of the JSON keys "1".."8": name, id, price, USD price,
   currency, price string, title, description. */
#define PRODUCT_FIELDS 8

static char **g_products = NULL; /* g_productCount * PRODUCT_FIELDS strings */
static int32_t g_productCount = 0;

/* For tests: replaces the store's product list with count products of PRODUCT_FIELDS strings
   each (prices as decimal text). Count 0 empties it. */
void GameStandInIAPSetProducts(int32_t count, const char *const *fields)
{
	int32_t i;

	pthread_mutex_lock(&g_lock);
	for (i = 0; i < g_productCount * PRODUCT_FIELDS; i++)
	{
		free(g_products[i]);
	}
	free(g_products);
	g_products = NULL;
	g_productCount = (count > 0 && fields != NULL) ? count : 0;
	if (g_productCount > 0)
	{
		g_products = must(malloc(sizeof(char *) * (size_t)g_productCount * PRODUCT_FIELDS));
		for (i = 0; i < g_productCount * PRODUCT_FIELDS; i++)
		{
			g_products[i] = copy(fields[i]);
		}
	}
	pthread_mutex_unlock(&g_lock);
}

static int32_t find_product(const char *name)
{
	int32_t i;

	for (i = 0; i < g_productCount; i++)
	{
		if (strcmp(g_products[i * PRODUCT_FIELDS], S(name)) == 0)
		{
			return i;
		}
	}
	return -1;
}

static void product_json(text_t *t, int32_t index)
{
	char **f = g_products + index * PRODUCT_FIELDS;
	double price = strtod(f[2], NULL);
	double usd = strtod(f[3], NULL);
	int k;

	puts_(t, "{\"1\":");
	quoted(t, f[0]);
	puts_(t, ",\"2\":");
	quoted(t, f[1]);
	/* Non-numbers and non-finite values become 0, so the JSON stays valid. */
	putf(t, ",\"3\":%g,\"4\":%g", (price - price == 0) ? price : 0.0, (usd - usd == 0) ? usd : 0.0);
	for (k = 4; k < PRODUCT_FIELDS; k++)
	{
		putf(t, ",\"%d\":", k + 1);
		quoted(t, f[k]);
	}
	puts_(t, "}");
}

void BFIAPPurchaseProduct(code_cb cb, void *h, const char *productName)
{
	int known;

	pthread_mutex_lock(&g_lock);
	known = find_product(productName) >= 0;
	pthread_mutex_unlock(&g_lock);
	say("iap purchase %s: %s", S(productName), known ? "nobody pays, cancelled" : "no such product");
	cb(h, known ? 11 : 2); /* UserCancelled : ProductNotFound */
}

/* Nothing is ever purchased, so every consume finds an empty list. */
void BFIAPConsumeOutstandingPurchases(bytes_cb cb, void *h)
{
	answer(cb, h, g_emptyList);
}

void BFIAPConsumeOutstandingVerificationFailedPurchases(bytes_cb cb, void *h)
{
	answer(cb, h, g_emptyList);
}

void BFIAPConsumePurchases(bytes_cb cb, void *h, const char *productName)
{
	answer(cb, h, g_emptyList);
}

void BFIAPConsumeVerificaionFailedPurchases(bytes_cb cb, void *h, const char *productName)
{
	answer(cb, h, g_emptyList);
}

int32_t BFIAPGetProductNames(names_cb cb, void *h)
{
	const char **list;
	int32_t i, count;

	pthread_mutex_lock(&g_lock);
	count = g_productCount;
	list = must(malloc(sizeof(char *) * ((size_t)count + 1)));
	for (i = 0; i < count; i++)
	{
		list[i] = copy(g_products[i * PRODUCT_FIELDS]);
	}
	pthread_mutex_unlock(&g_lock);
	cb(h, count, list);
	for (i = 0; i < count; i++)
	{
		free((char *)list[i]);
	}
	free(list);
	return count;
}

int32_t BFIAPGetProduct(bytes_cb cb, void *h, const char *productName)
{
	text_t t = { NULL, 0, 0 };
	int32_t index;

	pthread_mutex_lock(&g_lock);
	index = find_product(productName);
	puts_(&t, "[");
	if (index >= 0)
	{
		product_json(&t, index);
	}
	puts_(&t, "]");
	pthread_mutex_unlock(&g_lock);
	answer(cb, h, t.p);
	free(t.p);
	return index >= 0;
}

int32_t BFIAPGetProducts(bytes_cb cb, void *h)
{
	text_t t = { NULL, 0, 0 };
	int32_t i, count;

	pthread_mutex_lock(&g_lock);
	count = g_productCount;
	puts_(&t, "[");
	for (i = 0; i < count; i++)
	{
		if (i > 0)
		{
			puts_(&t, ",");
		}
		product_json(&t, i);
	}
	puts_(&t, "]");
	pthread_mutex_unlock(&g_lock);
	answer(cb, h, t.p);
	free(t.p);
	return count;
}

int32_t BFIAPNumberPurchasedForProduct(const char *productName)
{
	return 0;
}

int32_t BFIAPTotalNumberOfProductPurchased(void)
{
	return 0;
}

int32_t BFIAPCanPurchase(void)
{
	return 1;
}

int32_t BFIAPHasProductInformation(void)
{
	return 1;
}

void BFIAPClearPurchaseHistory(void)
{
}

void BFIAPRestorePurchases(code_cb cb, void *h)
{
	say("iap restore purchases: nothing to restore");
	cb(h, 0); /* Success; ConsumeOutstandingPurchases then finds nothing */
}

void BFIAPRefreshProducts(code_cb cb, void *h)
{
	cb(h, 0); /* Success */
}

void BFIAPGetRestoreKey(string_cb cb, void *h)
{
	cb(h, g_empty);
}

/* ---- Notification (NotificationResponseCode) ---- */

typedef struct
{
	char id[32];
	uint32_t time;
	char *action;
	char *message;
	int32_t badge;
	char *category;
	int32_t parameterCount;
	char **keys;
	char **values;
} notification_t;

static notification_t *g_scheduled = NULL;
static int32_t g_scheduledCount = 0;
static int32_t g_scheduledCapacity = 0;
static int32_t g_nextNotificationId = 1;

static void free_notification(notification_t *n)
{
	int32_t i;

	for (i = 0; i < n->parameterCount; i++)
	{
		free(n->keys[i]);
		free(n->values[i]);
	}
	free(n->keys);
	free(n->values);
	free(n->action);
	free(n->message);
	free(n->category);
}

static void notification_json(text_t *t, const notification_t *n)
{
	int32_t i;

	puts_(t, "{\"1\":1,\"2\":"); /* NotificationType.Local */
	quoted(t, n->id);
	puts_(t, ",\"3\":");
	quoted(t, n->action);
	puts_(t, ",\"4\":");
	quoted(t, n->message);
	putf(t, ",\"5\":%d,\"6\":", (int)n->badge);
	quoted(t, n->category);
	puts_(t, ",\"7\":{");
	for (i = 0; i < n->parameterCount; i++)
	{
		if (i > 0)
		{
			puts_(t, ",");
		}
		quoted(t, n->keys[i]);
		puts_(t, ":");
		quoted(t, n->values[i]);
	}
	puts_(t, "}}");
}

void BFNotificationRegisterForNotifications(code_cb cb, void *h, int32_t registrationType)
{
	/* Local: Success; LocalAndRemote: RemoteNotificationsUnavailable */
	cb(h, registrationType == 0 ? 0 : 5);
}

int32_t BFNotificationNumberOfReceivedNotifications(int32_t *numberOfReceivedNotifications, int32_t notificationType)
{
	*numberOfReceivedNotifications = 0;
	return 1;
}

int32_t BFNotificationGetReceivedNotifications(bytes_cb cb, void *h, int32_t notificationType)
{
	answer(cb, h, g_emptyList);
	return 0;
}

void BFNotificationConsumeReceivedNotification(const char *id)
{
}

void BFNotificationConsumeAllReceivedNotifications(int32_t notificationType)
{
}

int32_t BFNotificationScheduleLocalNotificationAt(uint32_t epochTimeSeconds, const uint16_t *action, int32_t actionLength, const uint16_t *message, int32_t messageLength, int32_t badgeCount, const char *const *parameterKeys, const char *const *parameterValues, int32_t parameterCount, const char *category)
{
	notification_t n;
	text_t t = { NULL, 0, 0 };
	time_t when = (time_t)epochTimeSeconds;
	struct tm tm;
	char stamp[32];
	int32_t i;

	memset(&n, 0, sizeof n);
	n.time = epochTimeSeconds;
	n.action = utf8(action, actionLength);
	n.message = utf8(message, messageLength);
	n.badge = badgeCount;
	n.category = copy(category);
	n.parameterCount = (parameterCount > 0 && parameterKeys != NULL && parameterValues != NULL) ? parameterCount : 0;
	n.keys = must(malloc(sizeof(char *) * ((size_t)n.parameterCount + 1)));
	n.values = must(malloc(sizeof(char *) * ((size_t)n.parameterCount + 1)));
	for (i = 0; i < n.parameterCount; i++)
	{
		n.keys[i] = copy(parameterKeys[i]);
		n.values[i] = copy(parameterValues[i]);
	}

	pthread_mutex_lock(&g_lock);
	snprintf(n.id, sizeof n.id, "local-%d", (int)g_nextNotificationId++);
	if (g_scheduledCount == g_scheduledCapacity)
	{
		g_scheduledCapacity = g_scheduledCapacity * 2 + 8;
		g_scheduled = must(realloc(g_scheduled, sizeof(notification_t) * (size_t)g_scheduledCapacity));
	}
	g_scheduled[g_scheduledCount++] = n;
	pthread_mutex_unlock(&g_lock);

	gmtime_r(&when, &tm);
	strftime(stamp, sizeof stamp, "%Y-%m-%dT%H:%M:%SZ", &tm);
	putf(&t, "notification scheduled %s at %s badge %d message ", n.id, stamp, (int)n.badge);
	quoted(&t, n.message);
	say_text(&t);
	return 1;
}

void BFNotificationGetScheduledLocalNotifications(bytes_cb cb, void *h)
{
	text_t t = { NULL, 0, 0 };
	int32_t i;

	pthread_mutex_lock(&g_lock);
	puts_(&t, "[");
	for (i = 0; i < g_scheduledCount; i++)
	{
		if (i > 0)
		{
			puts_(&t, ",");
		}
		notification_json(&t, &g_scheduled[i]);
	}
	puts_(&t, "]");
	pthread_mutex_unlock(&g_lock);
	answer(cb, h, t.p);
	free(t.p);
}

void BFNotificationCancelScheduledLocalNotification(const char *id)
{
	int32_t i;
	int found = 0;

	pthread_mutex_lock(&g_lock);
	for (i = 0; i < g_scheduledCount; i++)
	{
		if (strcmp(g_scheduled[i].id, S(id)) == 0)
		{
			free_notification(&g_scheduled[i]);
			memmove(&g_scheduled[i], &g_scheduled[i + 1], sizeof(notification_t) * (size_t)(g_scheduledCount - i - 1));
			g_scheduledCount--;
			found = 1;
			break;
		}
	}
	pthread_mutex_unlock(&g_lock);
	say("notification cancelled %s%s", S(id), found ? "" : " (not scheduled)");
}

void BFNotificationCancelScheduledLocalNotifications(void)
{
	int32_t i, count;

	pthread_mutex_lock(&g_lock);
	count = g_scheduledCount;
	for (i = 0; i < g_scheduledCount; i++)
	{
		free_notification(&g_scheduled[i]);
	}
	g_scheduledCount = 0;
	pthread_mutex_unlock(&g_lock);
	say("notification cancelled all (%d)", (int)count);
}

/* Nothing is ever delivered, so the waits end at once. */
void BFNotificationWaitForNextLocalNotification(code_int_cb cb, void *h)
{
	cb(h, 4, 0); /* Unimplemented */
}

void BFNotificationWaitForNextRemoteNotification(code_int_cb cb, void *h)
{
	cb(h, 5, 0); /* RemoteNotificationsUnavailable */
}

/* No push registration: empty text, which the managed side reads as null. */
void BFNotificationGetPushToken(bytes_cb cb, void *h)
{
	answer(cb, h, g_empty);
}

void BFNotificationGetPushType(bytes_cb cb, void *h)
{
	answer(cb, h, g_empty);
}

void BFNotificationSetBadgeCount(int32_t badgeCount)
{
	say("notification badge %d", (int)badgeCount);
}

/* ---- UI (UIResponseCode): each request is written to stderr and answered at once ---- */

void BFPlatformUIShowRatingsDialog(code_cb cb, void *h, const uint16_t *title, int32_t titleLength, const uint16_t *message, int32_t messageLength, const uint16_t *yesText, int32_t yesLength, const uint16_t *noText, int32_t noLength)
{
	text_t t = { NULL, 0, 0 };

	puts_(&t, "ui ratings dialog ");
	quoted16(&t, title, titleLength);
	puts_(&t, " ");
	quoted16(&t, message, messageLength);
	puts_(&t, " [");
	quoted16(&t, yesText, yesLength);
	puts_(&t, ", ");
	quoted16(&t, noText, noLength);
	puts_(&t, "] -> no");
	say_text(&t);
	cb(h, 4); /* RatingsDialogNo */
}

void BFPlatformUIShowComposeMailDialog(code_int_cb cb, void *h, const char *const *recipients, int32_t recipientsLength, const char *const *ccRecipients, int32_t ccRecipientsLength, const char *const *bccRecipients, int32_t bccRecipientsLength, const uint16_t *subject, int32_t subjectLength, const uint16_t *body, int32_t bodyLength, const char *attachmentMime, const char *attachmentFileName, const uint8_t *attachmentData, int32_t attachmentDataLength, int32_t isBodyHtml)
{
	text_t t = { NULL, 0, 0 };

	puts_(&t, "ui mail to ");
	names(&t, recipients, recipientsLength);
	puts_(&t, " cc ");
	names(&t, ccRecipients, ccRecipientsLength);
	puts_(&t, " bcc ");
	names(&t, bccRecipients, bccRecipientsLength);
	puts_(&t, " subject ");
	quoted16(&t, subject, subjectLength);
	putf(&t, " body (%s) ", isBodyHtml ? "html" : "text");
	quoted16(&t, body, bodyLength);
	if (attachmentDataLength > 0)
	{
		putf(&t, " attachment %s (%s, %d bytes)", S(attachmentFileName), S(attachmentMime), (int)attachmentDataLength);
	}
	puts_(&t, " -> mail not configured");
	say_text(&t);
	cb(h, 5, 4); /* MailNotConfigured, MailComposeResult.NoImplementation */
}

void BFPlatformUIShowDialog(code_cb cb, void *h, const uint16_t *title, int32_t titleLength, const uint16_t *message, int32_t messageLength, const uint16_t *buttonText, int32_t buttonLength)
{
	text_t t = { NULL, 0, 0 };

	puts_(&t, "ui dialog ");
	quoted16(&t, title, titleLength);
	puts_(&t, " ");
	quoted16(&t, message, messageLength);
	puts_(&t, " [");
	quoted16(&t, buttonText, buttonLength);
	puts_(&t, "]");
	say_text(&t);
	cb(h, 0); /* Success: the one button */
}

void BFPlatformUIShowDialogMultiButton(code_int_cb cb, void *h, const uint16_t *title, int32_t titleLength, const uint16_t *message, int32_t messageLength, const uint16_t *const *buttonLabels, int32_t buttonLabelsLength, const int32_t *buttonLabelLengths)
{
	text_t t = { NULL, 0, 0 };
	int32_t i;

	puts_(&t, "ui dialog ");
	quoted16(&t, title, titleLength);
	puts_(&t, " ");
	quoted16(&t, message, messageLength);
	puts_(&t, " [");
	for (i = 0; buttonLabels != NULL && buttonLabelLengths != NULL && i < buttonLabelsLength; i++)
	{
		if (i > 0)
		{
			puts_(&t, ", ");
		}
		quoted16(&t, buttonLabels[i], buttonLabelLengths[i]);
	}
	puts_(&t, "] -> cancelled");
	say_text(&t);
	cb(h, 1, -1); /* Cancelled, no button */
}

void BFPromptForTextInput(code_bytes_cb cb, void *h, const uint16_t *startingText, int32_t startingTextLength, const uint16_t *placeholderText, int32_t placeholderTextLength, const uint16_t *confirmText, int32_t confirmTextLength, const uint16_t *cancelText, int32_t cancelTextLength)
{
	text_t t = { NULL, 0, 0 };

	puts_(&t, "ui text prompt ");
	quoted16(&t, startingText, startingTextLength);
	puts_(&t, " placeholder ");
	quoted16(&t, placeholderText, placeholderTextLength);
	puts_(&t, " [");
	quoted16(&t, confirmText, confirmTextLength);
	puts_(&t, ", ");
	quoted16(&t, cancelText, cancelTextLength);
	puts_(&t, "] -> cancelled");
	say_text(&t);
	cb(h, 1, 0, (const uint8_t *)g_empty); /* Cancelled, empty text */
}

void BFPromptForApplicationUpdate(code_cb cb, void *h, const uint16_t *title, int32_t titleLength, const uint16_t *message, int32_t messageLength, const uint16_t *yesText, int32_t yesLength, const uint16_t *noText, int32_t noLength, const uint16_t *laterText, int32_t laterLength)
{
	text_t t = { NULL, 0, 0 };

	puts_(&t, "ui update prompt ");
	quoted16(&t, title, titleLength);
	puts_(&t, " ");
	quoted16(&t, message, messageLength);
	puts_(&t, " [");
	quoted16(&t, yesText, yesLength);
	puts_(&t, ", ");
	quoted16(&t, noText, noLength);
	puts_(&t, ", ");
	quoted16(&t, laterText, laterLength);
	puts_(&t, "] -> no update available");
	say_text(&t);
	cb(h, 6); /* NoApplicationUpdateAvailable */
}

void BFPlatformUIShowWebView(code_cb cb, void *h, const char *url, int32_t orientation)
{
	say("ui web view %s (orientation %d)", S(url), (int)orientation);
	cb(h, 0); /* Success: shown and closed */
}

void BFPlatformUIShowWebViewWithJavascript(code_cb cb, void *h, const char *url, const char *onLoadJavascript, int32_t orientation)
{
	text_t t = { NULL, 0, 0 };

	putf(&t, "ui web view %s (orientation %d) on load ", S(url), (int)orientation);
	quoted(&t, onLoadJavascript);
	say_text(&t);
	cb(h, 0); /* Success: shown and closed */
}

void BFGetAppRatingURL(string_cb cb, void *h)
{
	cb(h, g_empty);
}

/* ---- Facebook (FacebookResponseCode): no SDK, never logged in ---- */

int32_t BFFacebookIsLoggedIn(void)
{
	return 0;
}

void BFFacebookLogin(code_cb cb, void *h, int32_t allowUI)
{
	cb(h, 1); /* ServiceNotInitialized */
}

void BFFacebookLogout(void)
{
}

void BFFacebookGetAccessToken(code_bytes_cb cb, void *h)
{
	cb(h, 1, 0, (const uint8_t *)g_empty); /* ServiceNotInitialized: no token */
}

void BFFacebookPublishToFeedWithFacebookId(code_cb cb, void *h, const char *facebookId, const uint16_t *name, int32_t nameLength, const uint16_t *caption, int32_t captionLength, const uint16_t *description, int32_t descriptionLength, const char *link, const char *pictureUrl)
{
	cb(h, 1);
}

void BFFacebookPublishToFeed(code_cb cb, void *h, const uint16_t *name, int32_t nameLength, const uint16_t *caption, int32_t captionLength, const uint16_t *description, int32_t descriptionLength, const char *link, const char *pictureUrl, int32_t allowUi, int32_t allowPermissionsRequest)
{
	cb(h, 1);
}

void BFFacebookGetMe(bytes_cb cb, void *h)
{
	answer(cb, h, g_empty); /* length 0: no person */
}

void BFFacebookGetFriends(code_bytes_cb cb, void *h)
{
	cb(h, 1, 2, (const uint8_t *)g_emptyList);
}

void BFFacebookShowFriendPicker(code_bytes_cb cb, void *h, const uint16_t *title, int32_t titleLength, int32_t allowMultipleSelection)
{
	cb(h, 1, 2, (const uint8_t *)g_emptyList);
}

void BFFacebookSendAppRequestFiltered(code_cb cb, void *h, int32_t filter, const uint16_t *message, int32_t messageLength, const uint16_t *data, int32_t dataLength)
{
	cb(h, 1);
}

void BFFacebookSendAppRequestToID(code_cb cb, void *h, const char *facebookId, const uint16_t *message, int32_t messageLength, const uint16_t *data, int32_t dataLength)
{
	cb(h, 1);
}

void BFFacebookSendAppRequestToListOfIDs(code_cb cb, void *h, const char *const *facebookIds, int32_t facebookIdsLength, const uint16_t *message, int32_t messageLength, const uint16_t *data, int32_t dataLength)
{
	cb(h, 1);
}

void BFFacebookExecuteOpenGraphAction(code_cb cb, void *h, const char *path, int32_t paramCount, const char *const *paramsKeys, const char *const *paramsValues, const char *method, const char *permission)
{
	cb(h, 1);
}

void BFFacebookPostScore(code_cb cb, void *h, int64_t score)
{
	cb(h, 1);
}

void BFFacebookGetScore(code_long_cb cb, void *h)
{
	cb(h, 1, 0);
}

void BFFacebookDeleteScore(code_cb cb, void *h)
{
	cb(h, 1);
}

void BFFacebookShareLink(code_cb cb, void *h, const char *link)
{
	cb(h, 1);
}

/* ---- Social caches (FriendCache, PhotoCache, ScoreCache): no provider, empty lists ---- */

void BFFriendCacheRefreshFriends(code_bytes_cb cb, void *h)
{
	cb(h, 1, 2, (const uint8_t *)g_emptyList); /* ServiceNotIntialized */
}

void BFFriendCacheRefreshFriendsForProvider(code_bytes_cb cb, void *h, const char *providerId)
{
	cb(h, 1, 2, (const uint8_t *)g_emptyList);
}

void BFFriendCacheClear(void)
{
}

void BFFriendCacheClearForProvider(const char *providerId)
{
}

void BFFriendCacheQueryAllFriends(bytes_cb cb, void *h, int32_t sortOptions)
{
	answer(cb, h, g_emptyList);
}

void BFFriendCacheQueryFriendsWithId(bytes_cb cb, void *h, const char *friendId, int32_t sortOptions)
{
	answer(cb, h, g_emptyList);
}

void BFFriendCacheQueryFriendsWithIdAndProvider(bytes_cb cb, void *h, const char *friendId, const char *providerId, int32_t sortOptions)
{
	answer(cb, h, g_emptyList);
}

void BFFriendCacheQueryFriendsWithProvider(bytes_cb cb, void *h, const char *providerId, int32_t sortOptions)
{
	answer(cb, h, g_emptyList);
}

/* No provider is valid here (see BFPhotoCacheIsValidProvider), so none becomes active. */
void BFFriendCacheActivateProvider(const char *providerId)
{
}

void BFFriendCacheDeactivateProvider(const char *providerId)
{
}

int32_t BFFriendCacheGetActiveProviders(names_cb cb, void *h)
{
	cb(h, 0, g_noNames);
	return 0;
}

void BFPhotoCacheClearCache(void)
{
}

void BFPhotoCacheClearCacheForProvider(const char *providerId)
{
}

int32_t BFPhotoCacheIsValidProvider(const char *providerId)
{
	return 0;
}

void BFPhotoCacheRefreshAllPhotos(code_cb cb, void *h)
{
	cb(h, 1); /* ServiceNotIntialized */
}

void BFPhotoCacheRefreshPhotosForProvider(code_cb cb, void *h, const char *providerId)
{
	cb(h, 1);
}

void BFPhotoCacheRefreshPhoto(photo_cb cb, void *h, const char *personId, int32_t size, const char *providerId)
{
	cb(h, 1, S(personId), S(providerId), 0, (const uint8_t *)g_empty);
}

void BFPhotoCacheGetPhoto(photo_cb cb, void *h, const char *personId, int32_t size, const char *providerId)
{
	cb(h, 1, S(personId), S(providerId), 0, (const uint8_t *)g_empty);
}

void BFScoreCacheRefreshScoresForProvider(code_cb cb, void *h, const char *providerId, const char *leaderboardId)
{
	cb(h, 1); /* ServiceNotIntialized */
}

void BFScoreCacheGetScores(bytes_cb cb, void *h, const char *providerId, const char *leaderboardId)
{
	answer(cb, h, g_emptyList);
}
