/* Stand-in for hcsdkunity, the native SDK library that src/TalriNix/SDK/Natives.cs imports.
 * Local parts work for real: localizations, string properties (read from hcsdkunity.properties
 * beside this library), profiles, scores and achievements. The servers (leaderboard, cloud save,
 * news articles, server ad, social links, more games, authorization form) are plain in-memory
 * stand-ins: their answers are queued at the request and handed to the registered callbacks at the
 * next nativeUpdate. Log lines go to stdout. Strings come in as C strings and go out in the layouts
 * of Utils/IntPtrExR.cs (int32 count, then one int32 per char). Built by stubs/Stubs.csproj. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef struct { uint8_t *p; size_t n; } Buf;
typedef struct { char **k, **v; int n; } Map;
typedef struct { char *name; int id; Map scores; unsigned char ach[256]; Buf save, srv; } Profile;
typedef struct { char *table, *name; int pid, seq; int64_t score; time_t t; } Row;
typedef struct { int kind, a[5]; Buf b[3]; } Msg;
typedef struct { int inited, button, shown, read; } Channel;
enum { SUBMIT, GET, EXISTS, LOAD };

typedef void (*SubmitCb)(int, int, int, int, int);
typedef void (*ScoresCb)(int, void *, void *, void *);
typedef void (*LoadCb)(void *);
typedef void *(*SaveCb)(void);
typedef void (*BoolCb)(int);
static SubmitCb submit_cb_;
static ScoresCb scores_cb_;
static LoadCb load_cb_, load_srv_cb_;
static SaveCb save_cb_;
static BoolCb exists_cb_, touch_locker_;

static Map props_;
static char *locs_[64];
static int nloc_, act_ = -1, utf_ = 1, achn_;
static Profile *prof_;
static int nprof_, active_ = -1, ids_;
static Row *rows_;
static int nrows_;
static Msg *queue_;
static int nqueue_;
static Channel chan_[8];
static Buf rets_[8];
static int reti_;

static void say(const char *fmt, ...)
{
    va_list a;
    va_start(a, fmt);
    printf("[hcsdk] ");
    vprintf(fmt, a);
    printf("\n");
    fflush(stdout);
    va_end(a);
}

static void put(Buf *b, const void *v, size_t len)
{
    b->p = realloc(b->p, b->n + len + 1);
    memcpy(b->p + b->n, v, len);
    b->n += len;
}
static void put32(Buf *b, int32_t v) { put(b, &v, 4); }
static void put64(Buf *b, int64_t v) { put(b, &v, 8); }

/* int32 count, then one int32 per char (UTF-8 decoded while the UTF read mode is on) */
static void putstr(Buf *b, const char *s)
{
    size_t at = b->n;
    int32_t n = 0;
    put32(b, 0);
    for (const unsigned char *u = (const unsigned char *)(s ? s : ""); *u; n++) {
        int32_t c = *u++;
        if (utf_ && c >= 0xC0) {
            int k = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : 1;
            for (c &= 0x3F >> k; k-- && (*u & 0xC0) == 0x80; u++) c = c << 6 | (*u & 0x3F);
        }
        put32(b, c);
    }
    memcpy(b->p + at, &n, 4);
}

/* returned buffers stay ours; each one lives until eight more are returned */
static Buf *ret(void)
{
    Buf *b = &rets_[reti_++ % 8];
    b->n = 0;
    return b;
}
static void *retstr(const char *s)
{
    Buf *b = ret();
    putstr(b, s);
    return b->p;
}

static int find(Map *m, const char *k)
{
    for (int i = 0; i < m->n; i++)
        if (strcmp(m->k[i], k) == 0) return i;
    return -1;
}
static const char *get(Map *m, const char *k)
{
    int i = find(m, k);
    return i < 0 ? NULL : m->v[i];
}
static void set(Map *m, const char *k, const char *v)
{
    int i = find(m, k);
    if (i < 0) {
        m->k = realloc(m->k, (m->n + 1) * sizeof *m->k);
        m->v = realloc(m->v, (m->n + 1) * sizeof *m->v);
        m->k[i = m->n++] = strdup(k);
    } else
        free(m->v[i]);
    m->v[i] = strdup(v);
}

static char *trim(char *s)
{
    while (*s == ' ' || *s == '\t') s++;
    char *e = s + strlen(s);
    while (e > s && strchr(" \t\r\n", e[-1])) *--e = 0;
    return s;
}

/* key:=value lines into the properties, each key with key_suffix appended; reading starts at the
 * line whose key is key_from and stops after the one whose key is key_until (when given) */
static void readfile(const char *path, const char *suffix, const char *from, const char *until)
{
    FILE *f = fopen(path, "r");
    char line[4096], key[4200];
    int on = !from || !*from;
    if (!f) {
        say("cannot read %s", path);
        return;
    }
    while (fgets(line, sizeof line, f)) {
        char *sep = strstr(line, ":=");
        if (!sep) continue;
        *sep = 0;
        char *k = trim(line);
        on = on || strcmp(k, from) == 0;
        if (!on) continue;
        snprintf(key, sizeof key, "%s%s", k, suffix ? suffix : "");
        set(&props_, key, trim(sep + 2));
        if (until && *until && strcmp(k, until) == 0) break;
    }
    fclose(f);
}

static void push(Msg m)
{
    queue_ = realloc(queue_, (nqueue_ + 1) * sizeof m);
    queue_[nqueue_++] = m;
}

static void lock(int state)
{
    if (touch_locker_) touch_locker_(state);
}

static Profile *me(void) { return active_ < 0 ? NULL : &prof_[active_]; }

/* int32 length, then the bytes */
static Buf blob(Buf *from)
{
    Buf b = {0};
    put32(&b, (int32_t)from->n);
    put(&b, from->p, from->n);
    return b;
}

// ---------------- core
int nativeInit(int width, int height, const char *locales, int separate_files, int achievements_count,
               int rms_protocol, int x_key)
{
    Dl_info info;
    char path[4096], *s = strdup(locales ? locales : ""), *t;
    nloc_ = 0;
    for (t = strtok(s, ","); t && nloc_ < 64; t = strtok(NULL, ",")) locs_[nloc_++] = strdup(trim(t));
    free(s);
    act_ = nloc_ ? 0 : -1;
    achn_ = achievements_count < 256 ? achievements_count : 256;
    dladdr((void *)nativeInit, &info);
    snprintf(path, sizeof path - 32, "%s", info.dli_fname);
    t = strrchr(path, '/');
    strcpy(t ? t + 1 : path, "hcsdkunity.properties");
    readfile(path, "", NULL, NULL);
    say("init %dx%d locales %d achievements %d", width, height, nloc_, achn_);
    return 0;
}

int nativeDeinit(void)
{
    say("deinit");
    return 0;
}

int nativeUpdate(int delta)
{
    int n = nqueue_;
    Msg *cur = malloc(n * sizeof *cur + 1);
    memcpy(cur, queue_, n * sizeof *cur);
    memmove(queue_, queue_ + n, (nqueue_ - n) * sizeof *cur);
    nqueue_ -= n;
    for (int i = 0; i < n; i++) {
        Msg *m = &cur[i];
        if (m->kind == SUBMIT && submit_cb_) submit_cb_(m->a[0], m->a[1], m->a[2], m->a[3], m->a[4]);
        if (m->kind == GET && scores_cb_) scores_cb_(m->a[0], m->b[0].p, m->b[1].p, m->b[2].p);
        if (m->kind == EXISTS && exists_cb_) exists_cb_(m->a[0]);
        if (m->kind == LOAD && load_srv_cb_) load_srv_cb_(m->b[0].p);
        for (int j = 0; j < 3; j++) free(m->b[j].p);
    }
    free(cur);
    return 0;
}

int nativeDraw(void) { return 0; }
int nativePointerPressed(int id, int x, int y) { return 0; }
int nativePointerReleased(int id, int x, int y) { return 0; }
int nativePointerMoved(int id, int x, int y) { return 0; }

// ---------------- server ad
void nativeServerADInit(int move_type, int align, int x, int y)
{
    say("server ad init move %d align %d at %d,%d", move_type, align, x, y);
}
void nativeServerADPlay(void) { say("server ad play"); }
void nativeServerADStop(void) { say("server ad stop"); }

// ---------------- server articles: one article per channel on the stand-in server
void nativeServerArticlesInit(int ch)
{
    chan_[ch & 7].inited = 1;
    say("articles init %d", ch);
}
void nativeServerArticlesShowButton(int ch, int x, int y, int anchor)
{
    chan_[ch & 7].button = 1;
    say("articles button %d at %d,%d anchor %d", ch, x, y, anchor);
}
void nativeServerArticlesHideButton(int ch)
{
    chan_[ch & 7].button = 0;
    say("articles button %d hidden", ch);
}
void nativeServerArticlesShow(int ch)
{
    Channel *c = &chan_[ch & 7];
    if (c->shown) return;
    c->shown = c->read = 1;
    say("article %d shown", ch);
    lock(1);
}
void nativeServerArticlesHide(int ch)
{
    Channel *c = &chan_[ch & 7];
    if (!c->shown) return;
    c->shown = 0;
    say("article %d hidden", ch);
    lock(0);
}
int nativeServerArticlesIsShown(int ch) { return chan_[ch & 7].shown; }
/* flag: count only the unread ones */
int nativeServerArticlesGetArticlesQty(int ch, int flag)
{
    Channel *c = &chan_[ch & 7];
    return c->inited && !(flag && c->read);
}

// ---------------- strings and localizations
void nativeStringsActivateLocalizationIndex(int index)
{
    if (index < 0 || index >= nloc_) return;
    act_ = index;
    say("localization %s", locs_[act_]);
}
void nativeStringsActivateLocalizationShortName(const char *name)
{
    for (int i = 0; i < nloc_; i++)
        if (strcmp(locs_[i], name) == 0) nativeStringsActivateLocalizationIndex(i);
}
int nativeStringsActivateNextLocalization(void)
{
    if (nloc_) nativeStringsActivateLocalizationIndex((act_ + 1) % nloc_);
    return act_;
}
int nativeStringsActivatePrevLocalization(void)
{
    if (nloc_) nativeStringsActivateLocalizationIndex((act_ + nloc_ - 1) % nloc_);
    return act_;
}
int nativeStringsGetActiveLocalizationIndex(void) { return act_; }
void *nativeStringsGetActiveLocalizationShort(void) { return retstr(act_ < 0 ? "" : locs_[act_]); }

/* a localization's LANG_<short> and SYSFONT_<short> properties */
static const char *locprop(const char *prefix, int i)
{
    char key[128];
    snprintf(key, sizeof key, "%s%s", prefix, locs_[i]);
    return get(&props_, key);
}
static int sysfont(int i) { return locprop("SYSFONT_", i) && atoi(locprop("SYSFONT_", i)); }
void *nativeStringsGetLocalizationsFull(void)
{
    Buf *b = ret();
    put32(b, nloc_);
    for (int i = 0; i < nloc_; i++) putstr(b, locprop("LANG_", i) ? locprop("LANG_", i) : locs_[i]);
    return b->p;
}
void *nativeStringsGetLocalizationsShort(void)
{
    Buf *b = ret();
    put32(b, nloc_);
    for (int i = 0; i < nloc_; i++) putstr(b, locs_[i]);
    return b->p;
}
void *nativeStringsGetLocalizationsUseSystemFont(void)
{
    Buf *b = ret();
    put32(b, nloc_);
    for (int i = 0; i < nloc_; i++) put32(b, sysfont(i));
    return b->p;
}
int nativeStringsIsUseSystemFont(void) { return act_ >= 0 && sysfont(act_); }
int nativeStringsIsMultilang(void) { return nloc_ > 1; }
void nativeStringsSetUTFReadMode(int mode) { utf_ = mode; }
void nativeStringsSetProperty(const char *key, const char *val) { set(&props_, key, val); }
void nativeStringsReadFile(const char *file, const char *key_suffix, const char *key_from, const char *key_until)
{
    readfile(file, key_suffix, key_from, key_until);
}
void *nativeStringsGetPropertyStr(const char *key) { return retstr(get(&props_, key)); }
void *nativeStringsGetXProperty(const char *key) { return retstr(get(&props_, key)); }
void nativeStringsGetStrings(void) { say("strings of %s", act_ < 0 ? "" : locs_[act_]); }
void *nativeStringsGetPropertyStrDef(const char *key, const char *def)
{
    return retstr(get(&props_, key) ? get(&props_, key) : def);
}
int nativeStringsGetPropertyIntDef(const char *key, const char *def)
{
    return atoi(get(&props_, key) ? get(&props_, key) : def);
}
int nativeStringsGetPropertyBoolDef(const char *key, const char *def)
{
    const char *v = get(&props_, key) ? get(&props_, key) : def;
    return strcmp(v, "true") == 0 || atoi(v) != 0;
}

// ---------------- links: VKURL, FBURL, TWURL, MRURL and MOREGAMESURL properties
static const char *neturl(int net)
{
    static const char *keys[] = {"VKURL", "FBURL", "TWURL", "MRURL"};
    const char *url = net >= 0 && net < 4 ? get(&props_, keys[net]) : NULL;
    return url && *url ? url : NULL;
}
int nativeProfileIsExternalNetworkURLAvailable(int net) { return neturl(net) != NULL; }
void nativeProfileOpenExternalNetworkURL(int net)
{
    if (neturl(net)) say("open external network %d %s", net, neturl(net));
    else say("external network %d not available", net);
}
void nativeProfileOpenMoreGamesURL(void) { say("open more games %s", get(&props_, "MOREGAMESURL")); }
void nativeProfileShowAuthorizationForm(void) { say("authorization form"); }

// ---------------- profiles
int nativeProfileGetIndexByName(const char *name)
{
    for (int i = 0; i < nprof_; i++)
        if (strcmp(prof_[i].name, name) == 0) return i;
    return -1;
}
int nativeProfileNameExists(const char *name) { return nativeProfileGetIndexByName(name) >= 0; }
int nativeProfileGetProfileQty(void) { return nprof_; }
void *nativeProfileGetNameByIndex(int index) { return retstr(index >= 0 && index < nprof_ ? prof_[index].name : ""); }
int nativeProfileGetActiveProfileIndex(int index) { return active_; }

/* hands the profile's bytes of its last save to the load callback */
int nativeProfileActivateProfile(int index)
{
    if (index < 0 || index >= nprof_) return 0;
    active_ = index;
    say("profile %s active", prof_[index].name);
    if (prof_[index].save.p && load_cb_) {
        Buf b = blob(&prof_[index].save);
        load_cb_(b.p);
        free(b.p);
    }
    return 1;
}

/* a new profile becomes the active one */
int nativeProfileNewProfile(const char *name)
{
    if (nativeProfileNameExists(name)) return -1;
    prof_ = realloc(prof_, (nprof_ + 1) * sizeof *prof_);
    memset(&prof_[nprof_], 0, sizeof *prof_);
    prof_[nprof_].name = strdup(name);
    prof_[nprof_].id = ++ids_;
    nativeProfileActivateProfile(nprof_++);
    return nprof_ - 1;
}

int nativeProfileRenameActiveProfile(const char *name)
{
    if (!me() || nativeProfileNameExists(name)) return 0;
    free(me()->name);
    me()->name = strdup(name);
    return 1;
}

int nativeProfileDeleteProfile(int index)
{
    if (index < 0 || index >= nprof_) return -1;
    Profile *p = &prof_[index];
    for (int i = 0; i < p->scores.n; i++) free(p->scores.k[i]), free(p->scores.v[i]);
    free(p->scores.k), free(p->scores.v), free(p->save.p), free(p->srv.p), free(p->name);
    memmove(p, p + 1, (--nprof_ - index) * sizeof *p);
    active_ = active_ == index ? -1 : active_ - (active_ > index);
    return 0;
}
int nativeProfileDeleteActiveProfile(void) { return nativeProfileDeleteProfile(active_); }

int nativeProfileActivatePrev(void)
{
    if (nprof_) nativeProfileActivateProfile((active_ + nprof_ - 1) % nprof_);
    return active_;
}
int nativeProfileActivateNext(void)
{
    if (nprof_) nativeProfileActivateProfile((active_ + 1) % nprof_);
    return active_;
}

void nativeProfileSetScore(const char *table, int score)
{
    char v[16];
    snprintf(v, sizeof v, "%d", score);
    if (me()) set(&me()->scores, table, v);
}
int nativeProfileGetScore(const char *table)
{
    const char *v = me() ? get(&me()->scores, table) : NULL;
    return v ? atoi(v) : 0;
}

int nativeProfileAddAchievement(int index)
{
    if (!me() || index < 0 || index >= achn_ || me()->ach[index]) return 0;
    return me()->ach[index] = 1;
}
int nativeProfileGetAchievement(int index) { return me() && index >= 0 && index < achn_ && me()->ach[index]; }
void nativeProfileSyncAchievements(void) { say("achievements synced"); }

// ---------------- leaderboard server: one row per table and profile, ranked by score, ties by age
static int before(const Row *a, const Row *b) { return a->score > b->score || (a->score == b->score && a->seq < b->seq); }
static int cmp(const void *a, const void *b)
{
    return before(*(Row **)a, *(Row **)b) ? -1 : before(*(Row **)b, *(Row **)a);
}
/* position of r among the rows of its table sent within span seconds (0: all) */
static int rank(Row *r, time_t span)
{
    int pos = 1;
    for (int i = 0; i < nrows_; i++)
        pos += strcmp(rows_[i].table, r->table) == 0 && before(&rows_[i], r) && (!span || time(NULL) - rows_[i].t < span);
    return pos;
}

void nativeProfileSubmitServerScores(const char *table)
{
    Msg m = {SUBMIT, {1007}};
    int i = 0;
    if (me()) {
        while (i < nrows_ && (rows_[i].pid != me()->id || strcmp(rows_[i].table, table))) i++;
        if (i == nrows_) {
            rows_ = realloc(rows_, ++nrows_ * sizeof *rows_);
            rows_[i] = (Row){strdup(table), NULL, me()->id, i};
        }
        free(rows_[i].name);
        rows_[i].name = strdup(me()->name);
        rows_[i].score = nativeProfileGetScore(table);
        rows_[i].t = time(NULL);
        m = (Msg){SUBMIT, {0, i + 1, rank(&rows_[i], 0), rank(&rows_[i], 30 * 86400), rank(&rows_[i], 7 * 86400)}};
        say("scores %s submitted: %d", table, (int)rows_[i].score);
    }
    push(m);
}

/* the top rows from top_offset, then the rows above the profile's, its own and those below */
void nativeProfileGetServerScores(const char *table, int top_offset, int top_count, int above_count, int below_count)
{
    Msg m = {GET, {1007}};
    Row **all = malloc(nrows_ * sizeof *all + 1);
    int n = 0, mine = -1, idx[512], k = 0;
    for (int i = 0; i < nrows_; i++)
        if (strcmp(rows_[i].table, table) == 0) all[n++] = &rows_[i];
    qsort(all, n, sizeof *all, cmp);
    for (int i = 0; i < n; i++)
        if (me() && all[i]->pid == me()->id) mine = i;
    if (me()) {
        m.a[0] = 0;
        for (int i = top_offset; i < top_offset + top_count && i < n && k < 256; i++) idx[k++] = i;
        for (int i = mine - above_count; mine >= 0 && i <= mine + below_count && k < 512; i++)
            if (i >= 0 && i < n) idx[k++] = i;
        put32(&m.b[0], k), put32(&m.b[1], k), put64(&m.b[2], k);
        for (int i = 0; i < k; i++) {
            put32(&m.b[0], idx[i] + 1);
            putstr(&m.b[1], all[idx[i]]->name);
            put64(&m.b[2], all[idx[i]]->score);
        }
    }
    free(all);
    push(m);
}

// ---------------- cloud save server: one copy per profile
void nativeProfileIsServerSaveExists(void)
{
    push((Msg){EXISTS, {me() && me()->srv.p}});
}
void nativeProfileSaveToServer(void)
{
    int32_t n;
    uint8_t *p = me() && save_cb_ ? save_cb_() : NULL;
    if (!p) return;
    memcpy(&n, p, 4);
    free(me()->save.p), free(me()->srv.p);
    me()->save = (Buf){0}, me()->srv = (Buf){0};
    put(&me()->save, p + 4, n);
    put(&me()->srv, p + 4, n);
    free(p);
    say("saved %d bytes to server", n);
}
void nativeProfileLoadFromServer(void)
{
    if (me() && me()->srv.p) push((Msg){LOAD, {0}, {blob(&me()->srv)}});
}
void nativeProfileDeleteServerSave(void)
{
    if (!me()) return;
    free(me()->srv.p);
    me()->srv = (Buf){0};
}

// ---------------- callbacks
void nativeProfileRegisterSubmitScoresCallback(SubmitCb cb) { submit_cb_ = cb; }
void nativeProfileRegisterGetScoresCallback(ScoresCb cb) { scores_cb_ = cb; }
void nativeProfileRegisterLoadCallback(LoadCb cb) { load_cb_ = cb; }
void nativeProfileRegisterSaveCallback(SaveCb cb) { save_cb_ = cb; }
void nativeProfieRegisterLoadFromServerCallback(LoadCb cb) { load_srv_cb_ = cb; }
void nativeProflieRegisterIsServerSaveExistsCallback(BoolCb cb) { exists_cb_ = cb; }
void nativeRegisterTouchLocker(BoolCb cb) { touch_locker_ = cb; }

int nativeIsGUIActive(void)
{
    for (int i = 0; i < 8; i++)
        if (chan_[i].shown) return 1;
    return 0;
}

void *nativeAllocateBuffer(int size) { return malloc(size); }
